/*
 * Collects the Inventor parameters that drive one assembly constraint or joint so other code can
 * work with them as a list. Each constructor stores one constraint or joint. Constraint
 * constructors also keep its ConstraintLimits. GetParameters takes one of two paths. For joints,
 * it gathers position and limit parameters chosen by joint type. For constraints, it gathers the
 * enabled limits. In both paths it may append the value from DefaultParameter. DefaultParameter
 * checks the stored fields in a fixed order and returns the first match, or null.
 */
using Inventor;
using System.Collections.Generic;
namespace iLogic
{
    internal class AssemblyRelationshipParameters
    {
        /// <summary>
        /// Each constructor sets just one of these fields or m_joint, so DefaultParameter finds at
        /// most one non-null field, checked in declaration order.
        /// </summary>
        private MateConstraint m_mateConstraint;
        private FlushConstraint m_flushConstraint;
        private TangentConstraint m_tangentConstraint;
        private InsertConstraint m_insertConstraint;
        private AngleConstraint m_angleConstraint;
        /// <summary>
        /// Every constraint constructor sets this. The joint constructor leaves it null, which is
        /// why GetParameters reads it only when m_joint is null.
        /// </summary>
        private ConstraintLimits m_limits;
        private AssemblyJoint m_joint;

        internal AssemblyRelationshipParameters(MateConstraint mateConstraint)
        {
            m_mateConstraint = mateConstraint;
            m_limits = mateConstraint.ConstraintLimits;
        }

        internal AssemblyRelationshipParameters(FlushConstraint flushConstraint)
        {
            m_flushConstraint = flushConstraint;
            m_limits = flushConstraint.ConstraintLimits;
        }

        internal AssemblyRelationshipParameters(TangentConstraint tangentConstraint)
        {
            m_tangentConstraint = tangentConstraint;
            m_limits = tangentConstraint.ConstraintLimits;
        }

        internal AssemblyRelationshipParameters(InsertConstraint insertConstraint)
        {
            m_insertConstraint = insertConstraint;
            m_limits = insertConstraint.ConstraintLimits;
        }

        internal AssemblyRelationshipParameters(AngleConstraint angleConstraint)
        {
            m_angleConstraint = angleConstraint;
            m_limits = angleConstraint.ConstraintLimits;
        }

        internal AssemblyRelationshipParameters(AssemblyJoint joint)
        {
            m_joint = joint;
        }

        internal IList<Parameter> GetParameters()
        {
            List<Parameter> CadParameters = new List<Parameter>();
            if (m_joint != null)
            {
                AssemblyJointDefinition jointDef = m_joint.Definition;
                // A cylindrical joint passes both this test and the linear test below, so it gives
                // angular and linear parameters together.
                if (jointDef.JointType == AssemblyJointTypeEnum.kRotationalJointType ||
                   jointDef.JointType == AssemblyJointTypeEnum.kCylindricalJointType)
                {
                    Parameter param;

                    // The as cast yields null when the property does not hold a Parameter, and
                    // such values are skipped rather than added.
                    param = jointDef.AngularPosition as Parameter;
                    if (param != null)
                        CadParameters.Add(param);

                    // has start and end limits
                    if (jointDef.HasAngularPositionLimits)
                    {
                        // One flag covers both angular limits, while the linear start and end
                        // limits below each have their own flag.
                        param = jointDef.AngularPositionStartLimit as Parameter;
                        if (param != null)
                            CadParameters.Add(param);

                        param = jointDef.AngularPositionEndLimit as Parameter;
                        if (param != null)
                            CadParameters.Add(param);
                    }
                }
                if (jointDef.JointType == AssemblyJointTypeEnum.kSlideJointType ||
                   jointDef.JointType == AssemblyJointTypeEnum.kCylindricalJointType)
                {
                    Parameter param;

                    param = jointDef.LinearPosition as Parameter;
                    if (param != null)
                        CadParameters.Add(param);

                    if (jointDef.HasLinearPositionStartLimit)
                    {
                        param = jointDef.LinearPositionStartLimit as Parameter;
                        if (param != null)
                            CadParameters.Add(param);
                    }
                    if (jointDef.HasLinearPositionEndLimit)
                    {
                        param = jointDef.LinearPositionEndLimit as Parameter;
                        if (param != null)
                            CadParameters.Add(param);
                    }
                }

                // Rigid, rotational, slide and planar joints add their Gap here. Cylindrical and
                // ball joints get null from DefaultParameter, so nothing is added.
                Parameter defaultParam = DefaultParameter;
                if (defaultParam != null)
                    CadParameters.Add(defaultParam);
            }
            else
            {
                // Enabled limits come first in the list: minimum, then maximum.
                if (m_limits.MinimumEnabled)
                    CadParameters.Add(m_limits.Minimum);

                if (m_limits.MaximumEnabled)
                    CadParameters.Add(m_limits.Maximum);

                // The main value is added when no limit was enabled or a resting position is on.
                // For example, a mate with only the maximum enabled and no resting position gives
                // just [Maximum]. A mate with no limits and no resting position gives [Offset].
                if (CadParameters.Count == 0 || m_limits.RestingPositionEnabled)
                {
                    Parameter defaultParam = DefaultParameter;
                    if (defaultParam != null)
                        CadParameters.Add(defaultParam);
                }
            }
            return CadParameters;
        }

        /// <summary>
        /// Gives Offset for mate, flush and tangent, Distance for insert and Angle for angle
        /// constraints. Joints get a Gap, depending on joint type.
        /// </summary>
        private Parameter DefaultParameter
        {
            get
            {
                try
                {
                    if (null != m_mateConstraint)
                        return m_mateConstraint.Offset;

                    if (null != m_flushConstraint)
                        return m_flushConstraint.Offset;

                    if (null != m_tangentConstraint)
                        return m_tangentConstraint.Offset;

                    if (null != m_insertConstraint)
                        return m_insertConstraint.Distance;

                    if (null != m_angleConstraint)
                        return m_angleConstraint.Angle;

                    if (null != m_joint)
                    {
                        AssemblyJointDefinition jointDef = m_joint.Definition;
                        switch (jointDef.JointType)
                        {
                            case AssemblyJointTypeEnum.kRigidJointType:
                            case AssemblyJointTypeEnum.kRotationalJointType:
                            case AssemblyJointTypeEnum.kSlideJointType:
                            case AssemblyJointTypeEnum.kPlanarJointType:
                                return jointDef.Gap as Parameter;
                            case AssemblyJointTypeEnum.kCylindricalJointType:
                            case AssemblyJointTypeEnum.kBallJointType:
                                return null;
                        }
                    }
                    // Reached for joint types the switch does not list.
                    return null;
                }
                catch
                {
                    // An exception from any property read here turns into null, so callers only
                    // need their existing null checks.
                    return null;
                }
            }
        }
    }
}
