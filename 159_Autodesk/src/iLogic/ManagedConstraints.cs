/*
 * Creates, reuses and deletes named assembly constraints and iMate results in an Inventor assembly
 * for rule code, and keeps the assembly manager's registry of managed items in step. Each public
 * Add method first sets CurrentFunctionName and checks the name for duplicates. It then resolves
 * the two components' entities and, inside one transaction, either reuses a same-named constraint
 * whose inputs and options still match or deletes it and creates a new one. Reused and newly
 * created items are both reported to the assembly manager and returned wrapped as managed
 * constraints. PrepareConstraintData, NeedCreateConstraint and UpdateValueParameter hold the
 * lookup, type check and value handling that the Add methods share.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Autodesk.iLogic.Automation;
using Autodesk.iLogic.Core.ManagedAssembly;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Core.Utility;
using Autodesk.iLogic.Exec;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Types;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// Works on one root document, which must be an assembly for any constraint call to succeed.
    /// Errors are reported under "Constraints." followed by the current method name, so
    /// CurrentFunctionName must be set before any helper that uses VisibleCallerName.
    /// </summary>
    public class ManagedConstraints : IManagedConstraints
	{
        /// <summary>
        /// Result of PrepareConstraintData: the constraint collection to add to, both resolved
        /// entities, and any same-named constraint that can be reused.
        /// </summary>
        private class ConstraintCreateData {
            public readonly AssemblyConstraints m_aConsCol;
            public readonly object m_entity1;
            public readonly object m_entity2;
            /// <summary>
            /// Null when no reusable constraint exists. This covers no constraint of that name, one
            /// of the wrong type, and one on different entities; the caller must then create a new
            /// constraint.
            /// </summary>
            public readonly AssemblyConstraint m_constraint;

            public ConstraintCreateData(AssemblyConstraints assemblyConstraints, 
                object entity1, object entity2, AssemblyConstraint constraint) {
                m_aConsCol = assemblyConstraints;
                m_entity1 = entity1;
                m_entity2 = entity2;
                m_constraint = constraint;
            }
        }

        #region Fields

	    /// <summary>
	    /// Every lookup, transaction and parameter update runs against this document;
	    /// GetCurrentComponentDef rejects it unless it is an assembly.
	    /// </summary>
	    private readonly Document m_rootDoc;
	    /// <summary>
	    /// Its AssemblyManager is told about every constraint or iMate result that is created,
	    /// reused or deleted, and it rejects duplicate managed names.
	    /// </summary>
	    private readonly Autodesk.iLogic.Core.ForRuleCode.ManagedAssembly m_managedAssembly;

        #endregion Fields
		
		#region Initialization

		/// <summary>
		/// Initializes a new instance of the ManagedConstraints class.
		/// </summary>
        public ManagedConstraints(Document rootDoc, Autodesk.iLogic.Core.ForRuleCode.ManagedAssembly managedAssembly) {
            m_rootDoc = rootDoc;
            m_managedAssembly = managedAssembly;
		}
		
		#endregion Initialization

		#region Methods

		#region IManagedConstraints

		/// <summary>
		/// Pairs two named iMates on two components into a named iMate result, reusing an existing
		/// result of that name when its two inputs are the same iMate definitions.
		/// </summary>
		public IManagedConstraint AddByiMates(string consName, ComponentArgument component1, string iMateName1, ComponentArgument component2, string iMateName2) {
            CurrentFunctionName = "AddByiMates";

		    // Throws ArgumentException if the root document is not an assembly; iMateName1 is used
		    // only in that error message.
		    AssemblyComponentDefinition oCompDef = GetCurrentComponentDef(iMateName1);
		    // Runs before any lookup, so a name clash in the manager fails the call before the
		    // document is touched.
		    CheckDuplicateiMateManage(consName, oCompDef);

		    ComponentOccurrence compo1 = CadAssemblyUtil.FindComponent(m_rootDoc, component1, VisibleCallerName, iMateName1);
            // A missing or suppressed component ends the call with null before any transaction is
            // opened, so nothing in the document changes.
            if (compo1 == null || compo1.Suppressed) { return null; }

		    // FindiMateDef throws ArgumentException when the component has no iMate of that name,
		    // rather than returning null.
		    iMateDefinition iMateDef1 = FindiMateDef(compo1, iMateName1);
            if (iMateDef1 == null || iMateDef1.Suppressed) { return null; }

            ComponentOccurrence compo2 = CadAssemblyUtil.FindComponent(m_rootDoc, component2, VisibleCallerName, iMateName2);
            if (compo2 == null || compo2.Suppressed) { return null; }

            iMateDefinition iMateDef2 = FindiMateDef(compo2, iMateName2);
            if (iMateDef2 == null || iMateDef2.Suppressed) { return null; }

            // iMates of different types cannot be paired, for example a mate iMate with an insert
            // iMate, so the call yields null with no change.
            if (iMateDef1.Type != iMateDef2.Type) { return null; }

            iMateResult oMateRes = null;
            // From here on, every document change belongs to this one transaction; the finally
            // block below ends it on both normal and early returns.
            Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
            try {
                // Looks up an existing iMate result by the requested name; null means none exists
                // and a fresh one is built below.
                iMateResult iMateResFound =  NeedCreateiMateResult(oCompDef, consName);
                if (iMateResFound != null) {
                    iMateDefinition iMateDefFound;
                    object secondComponent;
                    iMateResFound.GetInputs(out iMateDefFound, out secondComponent);
                    // Inputs are compared by reference. If either differs from the iMates resolved
                    // above, the old result is deleted and a new one is created under the same
                    // name.
                    if (iMateDefFound != iMateDef1 || secondComponent != iMateDef2) {
                        DeleteiMateResult(iMateResFound);
                    }
                    else {
                        // A match is only registered again with the manager and returned; the
                        // document is left unchanged.
                        m_managedAssembly.AssemblyManager.AddediMate(iMateResFound);
                        return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint(iMateResFound);
                    }
                }

                // New iMate results live in the assembly's iMateResults collection, not in its
                // constraint collection.
                oMateRes = oCompDef.iMateResults.AddByTwoiMates(iMateDef1, iMateDef2);

		        SetNameAndManaged(oMateRes, consName);
		    }
		    catch {
		        // Any failure rolls back the whole transaction and then rethrows, so partial
		        // deletes or renames do not stay in the document.
		        TransactionUtil.AbortTxn(ref txn);
                throw;
		    }
            finally {
                // Because this is in finally, it also runs after the early return of a reused
                // result inside the try block.
                TransactionUtil.EndTxn(ref txn, true);
            }
            return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint(oMateRes);
		}

        /// <summary>
        /// Constrains one component's named iMate to a named entity on another component. An
        /// existing same-named constraint is reused only if it was made from the same iMate and
        /// entity and no bias point is given.
        /// </summary>
        public IManagedConstraint AddByiMateAndEntity(string consName, ComponentArgument component1, string iMateName1, ComponentArgument component2, string entityName, object entityBiasPoint = null,
                                                      bool angleEntityReversed = false) {
            CurrentFunctionName = "AddByiMateAndEntity";

            AssemblyComponentDefinition oCompDef = GetCurrentComponentDef(iMateName1);
            CheckDuplicateiMateManage(consName, oCompDef);

            ComponentOccurrence compo1 = CadAssemblyUtil.FindComponent(m_rootDoc, component1, VisibleCallerName, iMateName1);
            if (compo1 == null || compo1.Suppressed) { return null; }

            iMateDefinition iMateDef1 = FindiMateDef(compo1, iMateName1);
            if (iMateDef1 == null || iMateDef1.Suppressed) { return null; }

            // An entity that cannot be resolved returns null before the transaction starts.
            object entity2 = CadAssemblyUtil.FindComponentEntity(m_rootDoc, component2, entityName, VisibleCallerName);
            if (entity2 == null) { return null; }

            iMateResult oMateRes = null;
            Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
            try {

                // Maps the iMate type to the constraint type it produces, so a same-named
                // constraint of a different type is dropped below. For example, a flush iMate
                // proxy maps to a flush constraint.
                ObjectTypeEnum constType = GetConstraintType(iMateDef1.Type);

				// NeedCreateConstraint deletes a same-named constraint of another type and returns
				// null in that case.
				AssemblyConstraint constraintFound = NeedCreateConstraint(oCompDef, consName, constType);
                if (constraintFound != null) {
                    iMateDefinition iMateDefFound = null;
                    object secondComponent = null;
                    // A constraint not made from an iMate has no iMate result. Both found inputs
                    // then stay null, the comparison below fails, and the constraint is recreated.
                    iMateResult iMatRes = constraintFound.iMateResult;
                    if (iMatRes != null) {
                        constraintFound.iMateResult.GetInputs(out iMateDefFound, out secondComponent);
                    }
                    // A supplied bias point always forces recreation, because it is not compared
                    // against the existing constraint.
                    if (entityBiasPoint != null || iMateDefFound != iMateDef1 || secondComponent != entity2) {
                        DeleteConstraint(constraintFound);
                    }
                    else if (constraintFound.Type == ObjectTypeEnum.kAngleConstraintObject &&
                             ((AngleConstraint)constraintFound).DirectionTwoReversed != angleEntityReversed) {
                        DeleteConstraint(constraintFound);
                    }
                    else {
                        // Registers and returns the constraint's iMate result, not the constraint
                        // itself.
                        m_managedAssembly.AssemblyManager.AddediMate(iMatRes);
                        return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint(iMatRes);
                    }
                }

                // The bias point and reversal flag are passed through unchanged to the API call
                // that builds the result.
                oMateRes = oCompDef.iMateResults.AddByiMateAndEntity(iMateDef1, entity2, entityBiasPoint, angleEntityReversed);
                SetNameAndManaged(oMateRes, consName);
            }
            catch {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally {
                TransactionUtil.EndTxn(ref txn, true);
            }
            return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint(oMateRes);
        }

        /// <summary>
        /// Returns the iMate result with the given name, or null when the indexer throws because
        /// none exists. Every exception is treated as not found.
        /// </summary>
        internal iMateResult NeedCreateiMateResult(AssemblyComponentDefinition componentDef, string constraintName) {
            try {
                return componentDef.iMateResults[constraintName];
            }
            catch {
                //no iMateResult found.
            }
            return null;
        }

		/// <summary>
		/// Creates or reuses a named angle constraint between two entities. The angle value goes
		/// through UpdateValueParameter in angle mode, and the optional reference vector entity is
		/// used only for the reference-vector solution.
		/// </summary>
		public IManagedConstraint AddAngle(string consName, ComponentArgument component1, string entityName1, ComponentArgument component2, string entityName2, object angle = null, AngleConstraintSolutionTypeEnum solutionType = AngleConstraintSolutionTypeEnum.kDirectedSolution, 
            ComponentArgument refVecComponent = null, string refEntityName = null, object biasPoint1 = null, object biasPoint2 = null) {
            CurrentFunctionName = "AddAngle";

		    // Rejects a name that the manager already tracks in a way CheckDuplicateItemManage
		    // disallows, before any entity lookup or transaction.
		    CheckDuplicateConstraintManage(consName, entityName1);

		    object oRefVecEntity = null;
            // For any other solution type the reference vector entity stays null and is passed as
            // null to the API.
            if (solutionType == AngleConstraintSolutionTypeEnum.kReferenceVectorSolution) {
                oRefVecEntity = CadAssemblyUtil.FindComponentEntity(m_rootDoc, refVecComponent, refEntityName, VisibleCallerName);
            }

            AngleConstraint constraint = null;
            Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
            try {
                ConstraintCreateData constraintData = PrepareConstraintData(consName, component1, entityName1, component2,
                    entityName2, ObjectTypeEnum.kAngleConstraintObject);
                // Null means one of the two entities could not be resolved. The finally block
                // still ends the transaction, though a same-named constraint of another type may
                // already have been deleted.
                if (constraintData == null)
                    return null;

                if (constraintData.m_constraint != null) {
                    AngleConstraint angleConsFound = (AngleConstraint)constraintData.m_constraint;
                    bool refVecSolutionChanged = false;
                    if (solutionType == AngleConstraintSolutionTypeEnum.kReferenceVectorSolution) {
                        try {
                            // If reading the existing reference vector throws, the flag stays
                            // false and this check alone does not force recreation.
                            refVecSolutionChanged = !(angleConsFound.ReferenceVectorEntity == oRefVecEntity);
                        }
                        catch {
                        }
                    }

                    // Reuse needs no bias points, the same solution type and an unchanged
                    // reference vector; any difference deletes the old constraint so it is rebuilt
                    // below.
                    if (biasPoint1 != null || biasPoint2 != null || solutionType != angleConsFound.SolutionType || refVecSolutionChanged) {
                        DeleteConstraint(constraintData.m_constraint);
                    }
                    else {
                        // On reuse, only the angle parameter's value is updated in place, with
                        // isAngle set so the value is treated as an angle.
                        UpdateValueParameter(angle, angleConsFound.Angle, true);
                        m_managedAssembly.AssemblyManager.AddedConstraint((AssemblyConstraint)angleConsFound);
                        return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)angleConsFound);
                    }
                }

                // With no existing parameter, UpdateValueParameter yields the value handed to the
                // API as the initial angle.
                constraint = constraintData.m_aConsCol.AddAngleConstraint(constraintData.m_entity1, constraintData.m_entity2, 
                    UpdateValueParameter(angle, null, true), solutionType, oRefVecEntity, biasPoint1, biasPoint2);

                SetNameAndManaged((AssemblyConstraint)constraint, consName);
            }
            catch {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally {
                TransactionUtil.EndTxn(ref txn, true);
            }
            return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraint);
		}

        /// <summary>
        /// Creates or reuses a named flush constraint. Reuse requires only that no bias point is
        /// given, and then just the offset parameter is updated.
        /// </summary>
        public IManagedConstraint AddFlush(string consName, ComponentArgument component1, string entityName1, ComponentArgument component2, string entityName2, 
            object offset = null, object biasPoint1 = null, object biasPoint2 = null) {
            CurrentFunctionName = "AddFlush";

            CheckDuplicateConstraintManage(consName, entityName1);

            FlushConstraint constraint = null;
            Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
            try {
                ConstraintCreateData contraintData = PrepareConstraintData(consName, component1, entityName1, component2, entityName2, ObjectTypeEnum.kFlushConstraintObject);
                if(contraintData == null)
                    return null;

                if (contraintData.m_constraint != null) {
                    FlushConstraint constraintFound = (FlushConstraint)contraintData.m_constraint;
                    if (biasPoint1 != null || biasPoint2 != null) {
                        DeleteConstraint(contraintData.m_constraint);
                    }
                    else {
                        UpdateValueParameter(offset, constraintFound.Offset);
                        m_managedAssembly.AssemblyManager.AddedConstraint((AssemblyConstraint)constraintFound);
                        return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraintFound);
                    }
                }

                // A fresh flush gets its offset from UpdateValueParameter with no parameter, so a
                // null offset is left to ParamUtil to interpret.
                constraint = contraintData.m_aConsCol.AddFlushConstraint(
                                    contraintData.m_entity1,
                                    contraintData.m_entity2,
                                    UpdateValueParameter(offset),
                                    biasPoint1, biasPoint2);
                SetNameAndManaged((AssemblyConstraint)constraint, consName);
            }
            catch {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally {
                TransactionUtil.EndTxn(ref txn, true);
            }
            return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraint);
        }

        /// <summary>
        /// Creates or reuses a named insert constraint. Reuse requires no bias points and matching
        /// axis-opposed and lock-rotation flags; the distance is then updated in place.
        /// </summary>
        public IManagedConstraint AddInsert(string consName, ComponentArgument component1, string entityName1, ComponentArgument component2, string entityName2,
            bool axesOpposed = false, object distance = null, bool lockRotation = false, object biasPoint1 = null, object biasPoint2 = null) {
            CurrentFunctionName = "AddInsert";

            CheckDuplicateConstraintManage(consName, entityName1);

            InsertConstraint constraint = null;
            Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
            try {
                ConstraintCreateData contraintData = PrepareConstraintData(consName, component1, entityName1, component2, entityName2, ObjectTypeEnum.kInsertConstraintObject);
                if (contraintData == null)
                    return null;

                if (contraintData.m_constraint != null) {
                    InsertConstraint constraintFound = (InsertConstraint)contraintData.m_constraint;
                    // Changing either boolean option deletes and recreates the constraint, because
                    // only the distance value is updated in place.
                    if (biasPoint1 != null || biasPoint2 != null || axesOpposed != constraintFound.AxesOpposed ||
                        constraintFound.LockRotation != lockRotation) {
                        DeleteConstraint(contraintData.m_constraint);
                    }
                    else {
                        UpdateValueParameter(distance, constraintFound.Distance);
                        m_managedAssembly.AssemblyManager.AddedConstraint((AssemblyConstraint)constraintFound);
                        return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraintFound);
                    }
                }

                constraint = contraintData.m_aConsCol.AddInsertConstraint2(
                                    contraintData.m_entity1,
                                    contraintData.m_entity2,
                                    axesOpposed,
                                    UpdateValueParameter(distance),
                                    lockRotation,
                                    biasPoint1, biasPoint2);
                SetNameAndManaged((AssemblyConstraint)constraint, consName);
            }
            catch {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally {
                TransactionUtil.EndTxn(ref txn, true);
            }
            return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraint);
        }

		/// <summary>
		/// Creates or reuses a named mate constraint. Reuse requires no bias points and the same
		/// solution type and inference types for both entities, after which only the offset is
		/// updated.
		/// </summary>
		public IManagedConstraint AddMate(string consName, ComponentArgument component1, string entityName1, ComponentArgument component2, string entityName2, 
            object offset = null,
            InferredTypeEnum e1InferredType = InferredTypeEnum.kNoInference,
			InferredTypeEnum e2InferredType = InferredTypeEnum.kNoInference,
			MateConstraintSolutionTypeEnum solutionType = MateConstraintSolutionTypeEnum.kNoSolutionType, object biasPoint1 = null, object biasPoint2 = null) {
            CurrentFunctionName = "AddMate";

            CheckDuplicateConstraintManage(consName, entityName1);

            MateConstraint constraint = null;
            Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
            try {
                ConstraintCreateData contraintData = PrepareConstraintData(consName, component1, entityName1, component2, entityName2, ObjectTypeEnum.kMateConstraintObject);
                if(contraintData == null)
                    return null;

                if (contraintData.m_constraint != null) {
                    MateConstraint constraintFound = (MateConstraint)contraintData.m_constraint;
                    // The inferred types are compared with the requested ones, so passing
                    // kNoInference to a constraint created with inference rebuilds it.
                    if (biasPoint1 != null || biasPoint2 != null || constraintFound.SolutionType != solutionType ||
                        constraintFound.EntityOneInferredType != e1InferredType ||
                        constraintFound.EntityTwoInferredType != e2InferredType) {
                        DeleteConstraint(contraintData.m_constraint);
                    }
                    else {
                        UpdateValueParameter(offset, constraintFound.Offset);
                        m_managedAssembly.AssemblyManager.AddedConstraint((AssemblyConstraint)constraintFound);
                        return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraintFound);
                    }
                }

                constraint = contraintData.m_aConsCol.AddMateConstraint2(
                                    contraintData.m_entity1,
                                    contraintData.m_entity2,
                                    UpdateValueParameter(offset),
                                    e1InferredType,
                                    e2InferredType,
                                    solutionType,
                                    biasPoint1, biasPoint2);
                SetNameAndManaged((AssemblyConstraint)constraint, consName);
            }
            catch {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally {
                TransactionUtil.EndTxn(ref txn, true);
            }
            return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraint);
        }

        /// <summary>
        /// Creates or reuses a named rotate-rotate constraint, or a rotate-translate constraint
        /// when asRotateTranslate is true. The two branches differ only in constraint type and API
        /// call.
        /// </summary>
        public IManagedConstraint AddRotate(string consName, ComponentArgument component1, string entityName1, ComponentArgument component2, string entityName2, 
            object ratio = null, bool forwardDirection = false,
            bool asRotateTranslate = false, object biasPoint1 = null, object biasPoint2 = null) {
            CurrentFunctionName = "AddRotate";
		    CheckDuplicateConstraintManage(consName, entityName1);

            // A missing ratio becomes 1.0, so both the in-place update and a fresh constraint get
            // a ratio of 1.
            if (ratio == null)
                ratio = 1.0;
            // The flag selects the constraint type given to PrepareConstraintData. Switching it
            // for an existing name makes NeedCreateConstraint delete the old constraint of the
            // other type.
            if (!asRotateTranslate) {
                RotateRotateConstraint constraint = null;
                Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
                try {
                    ConstraintCreateData contraintData = PrepareConstraintData(consName, component1, entityName1, component2, entityName2, ObjectTypeEnum.kRotateRotateConstraintObject);
                    if (contraintData == null)
                        return null;

                    //If it's already created and is good to go, don't recreate it
                    if (contraintData.m_constraint != null) {
                        RotateRotateConstraint constraintFound = (RotateRotateConstraint)contraintData.m_constraint;
                        // Reuse requires no bias points and the same forward-direction flag; the
                        // ratio is then updated on the existing constraint.
                        if (biasPoint1 != null || biasPoint2 != null || constraintFound.ForwardDirection != forwardDirection) {
                            DeleteConstraint(contraintData.m_constraint);
                        } 
                        else {
                            UpdateValueParameter(ratio, constraintFound.Ratio);
                            m_managedAssembly.AssemblyManager.AddedConstraint((AssemblyConstraint)constraintFound);
                            return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraintFound);
                        }
                    }

                    constraint = contraintData.m_aConsCol.AddRotateRotateConstraint(
                                        contraintData.m_entity1,
                                        contraintData.m_entity2,
                                        UpdateValueParameter(ratio),
                                        forwardDirection, biasPoint1, biasPoint2);

                    SetNameAndManaged((AssemblyConstraint)constraint, consName);
                }
                catch {
                    TransactionUtil.AbortTxn(ref txn);
                    throw;
                }
                finally {
                    TransactionUtil.EndTxn(ref txn, true);
                }
                return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraint);
            }
            else {
                // Same flow as the rotate-rotate branch, with its own transaction, type and API
                // call.
                RotateTranslateConstraint constraint = null;
                Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
                try {
                    ConstraintCreateData contraintData = PrepareConstraintData(consName, component1, entityName1, component2, entityName2, 
                        ObjectTypeEnum.kRotateTranslateConstraintObject);
                    if (contraintData == null)
                        return null;

                    if (contraintData.m_constraint != null) {
                        RotateTranslateConstraint constraintFound = (RotateTranslateConstraint)contraintData.m_constraint;
                        if (biasPoint1 != null || biasPoint2 != null || constraintFound.ForwardDirection != forwardDirection) {
                            DeleteConstraint(contraintData.m_constraint);
                        }
                        else {
                            UpdateValueParameter(ratio, constraintFound.Ratio);
                            m_managedAssembly.AssemblyManager.AddedConstraint((AssemblyConstraint)constraintFound);
                            return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraintFound);
                        }
                    }

                    constraint = contraintData.m_aConsCol.AddRotateTranslateConstraint(
                                        contraintData.m_entity1,
                                        contraintData.m_entity2,
                                        UpdateValueParameter(ratio),
                                        forwardDirection, biasPoint1, biasPoint2);
                    SetNameAndManaged((AssemblyConstraint)constraint, consName);
                }
                catch {
                    TransactionUtil.AbortTxn(ref txn);
                    throw;
                }
                finally {
                    TransactionUtil.EndTxn(ref txn, true);
                }
                return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraint);
            }
        }

        /// <summary>
        /// Creates or reuses a named symmetry constraint about a plane entity on a third component.
        /// The constraint has no value parameter, so reuse only re-registers it.
        /// </summary>
        public IManagedConstraint AddSymmetry(string consName, ComponentArgument component1, string entityName1, ComponentArgument component2, string entityName2, 
            ComponentArgument symmetryPlaneComponent, string symmetryPlane, bool normalsOpposed = true,
			InferredTypeEnum e1InferredType = InferredTypeEnum.kNoInference,
			InferredTypeEnum e2InferredType = InferredTypeEnum.kNoInference) {

            CurrentFunctionName = "AddSymmetry";
            CheckDuplicateConstraintManage(consName, entityName1);

            // Resolved before the transaction and not null-checked here; whatever is found is both
            // compared and passed to the API.
            object entityPlane = CadAssemblyUtil.FindComponentEntity(m_rootDoc, symmetryPlaneComponent, symmetryPlane, VisibleCallerName);
            AssemblySymmetryConstraint constraint = null;
            Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
            try {
                ConstraintCreateData contraintData = PrepareConstraintData(consName, component1, entityName1, component2, entityName2, ObjectTypeEnum.kAssemblySymmetryConstraintObject);
                if (contraintData == null)
                    return null;

                if (contraintData.m_constraint != null) {
                    AssemblySymmetryConstraint constraintFound = (AssemblySymmetryConstraint)contraintData.m_constraint;

                    // Starts as true, so if reading the existing symmetry plane throws, the
                    // constraint is treated as changed and recreated.
                    bool symmetryPlaneChanged = true;
			        try {
			            symmetryPlaneChanged = !(constraintFound.SymmetryPlane == entityPlane);
			        }
			        catch {
			        }
                    // Any difference in plane, normal orientation or either inferred type deletes
                    // and rebuilds the constraint.
                    if (symmetryPlaneChanged || normalsOpposed != constraintFound.NormalsOpposed ||
                      constraintFound.EntityOneInferredType != e1InferredType ||
                      constraintFound.EntityTwoInferredType != e2InferredType) {
                        DeleteConstraint(contraintData.m_constraint);
                    }
                    else {
                        m_managedAssembly.AssemblyManager.AddedConstraint((AssemblyConstraint)constraintFound);
                        return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraintFound);
                    }
                }

                constraint = contraintData.m_aConsCol.AddSymmetryConstraint(
                                    contraintData.m_entity1,
                                    contraintData.m_entity2,
                                    entityPlane,
                                    e1InferredType,
                                    e2InferredType,
                                    normalsOpposed);
                SetNameAndManaged((AssemblyConstraint)constraint, consName);
            }
            catch {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally {
                TransactionUtil.EndTxn(ref txn, true);
            }
            return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraint);
        }

        /// <summary>
        /// Creates or reuses a named tangent constraint. Reuse requires no bias points and the same
        /// inside-tangency flag, after which the offset is updated.
        /// </summary>
        public IManagedConstraint AddTangent(string consName, ComponentArgument component1, string entityName1, ComponentArgument component2, string entityName2,
            bool insideTangency = false, object offset = null, object biasPoint1 = null, object biasPoint2 = null) {
            CurrentFunctionName = "AddTangent";

            CheckDuplicateConstraintManage(consName, entityName1);

            TangentConstraint constraint = null;
            Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
            try {
                ConstraintCreateData contraintData = PrepareConstraintData(consName, component1, entityName1, component2, entityName2, ObjectTypeEnum.kTangentConstraintObject);
                if (contraintData == null)
                    return null;

                if (contraintData.m_constraint != null) {
                    TangentConstraint constraintFound = (TangentConstraint)contraintData.m_constraint;

                    if (biasPoint1 != null || biasPoint2 != null || insideTangency != constraintFound.InsideTangency) {
                        DeleteConstraint(contraintData.m_constraint);
                    }
                    else {
                        UpdateValueParameter(offset, constraintFound.Offset);
                        m_managedAssembly.AssemblyManager.AddedConstraint((AssemblyConstraint)constraintFound);
                        return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraintFound);
                    }
                }

                constraint = contraintData.m_aConsCol.AddTangentConstraint(
                                    contraintData.m_entity1,
                                    contraintData.m_entity2,
                                    insideTangency,
                                    UpdateValueParameter(offset), 
                                    biasPoint1, biasPoint2);
                SetNameAndManaged((AssemblyConstraint)constraint, consName);
            }
            catch {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally {
                TransactionUtil.EndTxn(ref txn, true);
            }
            return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraint);
        }

        /// <summary>
        /// Creates or reuses a named transitional constraint. With no value or option to compare, a
        /// same-named constraint on the same entities is reused unless bias points are given.
        /// </summary>
        public IManagedConstraint AddTransitional(string consName, ComponentArgument component1, string entityName1, ComponentArgument component2, string entityName2, object biasPoint1 = null, object biasPoint2 = null) {
            CurrentFunctionName = "AddTransitional";

            CheckDuplicateConstraintManage(consName, entityName1);

            TransitionalConstraint constraint = null;
            Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
            try {
                ConstraintCreateData contraintData = PrepareConstraintData(consName, component1, entityName1, component2, entityName2, ObjectTypeEnum.kTransitionalConstraintObject);
                if (contraintData == null)
                    return null;

                if (contraintData.m_constraint != null) {
                    TransitionalConstraint constraintFound = (TransitionalConstraint)contraintData.m_constraint;
                    if (biasPoint1 != null || biasPoint2 != null) {
                        DeleteConstraint(contraintData.m_constraint);
                    }
                    else {
                        m_managedAssembly.AssemblyManager.AddedConstraint((AssemblyConstraint)constraintFound);
                        return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraintFound);
                    }
                }

                // The API takes faces here, so both resolved entities are cast to Face; an entity
                // of any other kind makes the cast throw and the transaction is aborted.
                constraint = contraintData.m_aConsCol.AddTransitionalConstraint((Face)contraintData.m_entity1, 
                                    (Face)contraintData.m_entity2, biasPoint1, biasPoint2);
                SetNameAndManaged((AssemblyConstraint)constraint, consName);
            }
            catch {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally {
                TransactionUtil.EndTxn(ref txn, true);
            }
            return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint((AssemblyConstraint)constraint);
        }

        /// <summary>
        /// Creates or updates a named UCS-to-UCS constraint through UcsToUcsConstraintFactory,
        /// which receives this instance and the optional linked constraint names. The first
        /// constraint the factory produces is returned.
        /// </summary>
        public IManagedConstraint AddUcsToUcs(string constraintName, ComponentArgument component1, string ucsName1, ComponentArgument component2, string ucsName2, 
            object xOffset=null, object yOffset=null, object zOffset=null,
            string[] linkedConstraintNames = null) {
            CurrentFunctionName = "AddUcsToUcs";

            // Checks the main name and, when at least two are given, the first two linked names
            // for duplicates before the transaction starts.
            CheckDuplicateUcsConstraintsManage(constraintName, linkedConstraintNames);

            AssemblyConstraint retConstraint = null;
            Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
            try {
                // Offsets are passed in x, y, z order; each may be null.
                object[] offsetValues = { xOffset, yOffset, zOffset };
                UcsToUcsConstraintFactory factory = new UcsToUcsConstraintFactory(this, constraintName, linkedConstraintNames, 
                    component1, ucsName1, component2, ucsName2, offsetValues);

                factory.CreateOrUpdate();
                // Only the first of the factory's constraints is wrapped and returned; any linked
                // ones stay in the document.
                retConstraint = (AssemblyConstraint)factory.Constraints[0];
            }
            catch {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally {
                TransactionUtil.EndTxn(ref txn, true);
            }
            return new Autodesk.iLogic.Core.ForRuleCode.ManagedConstraint(retConstraint);
        }

        /// <summary>
        /// Deletes the named constraint and any constraints linked to it by the UCS-to-UCS factory,
        /// and drops its managed name. An unknown name returns quietly without opening a
        /// transaction.
        /// </summary>
        public void Delete(string consName) {
            CurrentFunctionName = "Delete";

            AssemblyComponentDefinition oCompDef = GetCurrentComponentDef(consName);
            // Uses the same name lookup as the duplicate checks, so it finds the same constraint
            // that the Add methods would reuse.
            AssemblyConstraint constraint = ConstraintDefaultNameUtil.FindConstraint(oCompDef, consName);
            if (constraint == null) {
                return;
            }

            Transaction txn = TransactionUtil.StartTxn(m_rootDoc, VisibleCallerName, false);
            try {
                // Linked constraints are removed first, while the main constraint still exists for
                // the factory to inspect.
                UcsToUcsConstraintFactory.DeleteLinkedConstraints(constraint, this);
                // removeManagedName is true only here, so an explicit delete also clears the name
                // from the manager, unlike the delete-and-recreate paths in the Add methods.
                DeleteConstraint(constraint, true);
            }
            catch {
                TransactionUtil.AbortTxn(ref txn);
                throw;
            }
            finally {
                TransactionUtil.EndTxn(ref txn, true);
            }
        }
        #endregion IManagedConstraints

        #endregion Methods

        #region IApiNameableObject

        /// <summary>
        /// Object name used as the prefix of every caller name in error messages.
        /// </summary>
        public static string ThisObjectName {
            get { return "Constraints"; }
        }

        /// <summary>
        /// For example, while AddMate runs this yields "Constraints.AddMate".
        /// </summary>
        public string VisibleCallerName {
            get {
			    return ThisObjectName + "." + CurrentFunctionName;
            }
        }

        /// <summary>
        /// Shared mutable state: each public method overwrites it on entry, and later calls to
        /// helpers report under whichever name was set last.
        /// </summary>
        public string CurrentFunctionName { get; set; }

        /// <summary>
        /// Null when the root document is not an assembly.
        /// </summary>
        internal AssemblyDocument AssemblyDocument => m_rootDoc as AssemblyDocument;

		#endregion IApiNameableObject

        /// <summary>
        /// Tells the manager about the removal while the constraint still exists, then deletes it.
        /// By default the managed name is kept so a recreated constraint can take it over.
        /// </summary>
        internal void DeleteConstraint(AssemblyConstraint constraint, bool removeManagedName = false)
        {
            m_managedAssembly.AssemblyManager.RemovedConstraint(constraint, removeManagedName);
            constraint.Delete();
        }

        /// <summary>
        /// Same order as DeleteConstraint, applied to an iMate result.
        /// </summary>
        private void DeleteiMateResult(iMateResult iMateRes, bool removeManagedName = false) {
            m_managedAssembly.AssemblyManager.RemovediMateResult(iMateRes, removeManagedName);
            iMateRes.Delete();
        }


        #region Private
        /// <summary>
        /// Shared first step of the entity-based Add methods. It drops a same-named constraint of
        /// the wrong type, resolves both entities, and keeps the existing constraint only if it
        /// joins those exact entities. It returns null when either entity cannot be found.
        /// </summary>
        private ConstraintCreateData PrepareConstraintData(string consName, ComponentArgument component1, string entityName1, ComponentArgument component2, string entityName2, ObjectTypeEnum constType) {
            AssemblyComponentDefinition oCompDef = GetCurrentComponentDef(entityName1);
            // Runs before entity lookup, so a wrong-typed constraint is deleted even if the
            // entities then turn out to be missing.
            AssemblyConstraint constraintFound = NeedCreateConstraint(oCompDef, consName, constType);
            object entity1 = CadAssemblyUtil.FindComponentEntity(m_rootDoc, component1, entityName1, VisibleCallerName);
            object entity2 = CadAssemblyUtil.FindComponentEntity(m_rootDoc, component2, entityName2, VisibleCallerName);
            if (entity1 == null || entity2 == null) {
                return null;
            }

            if (constraintFound != null) {
                bool needDeleteConstraint = true;
                try {
                    // Entities are compared by reference. If reading EntityOne or EntityTwo
                    // throws, the flag stays true and the constraint is deleted rather than
                    // reused.
                    needDeleteConstraint = constraintFound.EntityOne != entity1 || constraintFound.EntityTwo != entity2;
                }
                catch {
                }
                if (needDeleteConstraint) {
                    DeleteConstraint(constraintFound);
                    constraintFound = null;
                }
            }

            // The caller still decides from its own options whether the kept constraint is reused
            // or deleted.
            return new ConstraintCreateData(oCompDef.Constraints, entity1, entity2, constraintFound);
        }

        /// <summary>
        /// Returns the constraint with the given name only if it has the requested type. A
        /// same-named constraint of another type is deleted, and null is returned so a new one is
        /// made.
        /// </summary>
        internal AssemblyConstraint NeedCreateConstraint(AssemblyComponentDefinition componentDef, string constraintName, ObjectTypeEnum constType) {
            AssemblyConstraint constraint = ConstraintDefaultNameUtil.FindConstraint(componentDef, constraintName);
            // if there is a constraint with this name but is it the same type of constraint,
            // we need to delete it first before creating
            // the new constraint.
            if (constraint != null && constraint.Type != constType) {
                DeleteConstraint(constraint);
                constraint = null;
            }
            return constraint;
        }

        /// <summary>
        /// Thin wrapper over ParamUtil. The Add methods call it with an existing parameter to set
        /// that parameter's value on reuse, ignoring the result, and with none to get the value for
        /// a new constraint.
        /// </summary>
        internal object UpdateValueParameter(object newValue, Parameter parameter = null, bool isAngle = false) {
            // Fixed as false for every call from this class and passed on as ParamUtil's isRetSelf
            // argument.
            const bool isRetSelf = false;
		    return ParamUtil.UpdateValueParameter(m_rootDoc, newValue, parameter, isRetSelf, isAngle, VisibleCallerName);
        }

		/// <summary>
		/// Returns the root assembly's component definition, where all constraints and iMate
		/// results are looked up and added.
		/// </summary>
		private AssemblyComponentDefinition GetCurrentComponentDef(string constraintName) {
		    if (m_rootDoc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject) {
		        return ((AssemblyDocument)m_rootDoc).ComponentDefinition;
		    }
		    // The name argument is used only to build this message, together with the caller name
		    // and document display name.
		    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ConstraintDocumentIsNotAssembly, VisibleCallerName, constraintName, m_rootDoc.DisplayName));
		}

	    /// <summary>
	    /// Maps an iMate definition type, plain or proxy, to the constraint type it creates.
	    /// Unlisted types fall back to a mate constraint.
	    /// </summary>
	    private ObjectTypeEnum GetConstraintType(ObjectTypeEnum iMateType) {
	        switch (iMateType) {
	            case ObjectTypeEnum.kAngleiMateDefinitionObject:
	            case ObjectTypeEnum.kAngleiMateDefinitionProxyObject:
	                return ObjectTypeEnum.kAngleConstraintObject;
	            case ObjectTypeEnum.kFlushiMateDefinitionObject:
	            case ObjectTypeEnum.kFlushiMateDefinitionProxyObject:
	                return ObjectTypeEnum.kFlushConstraintObject;
	            case ObjectTypeEnum.kInsertiMateDefinitionObject:
	            case ObjectTypeEnum.kInsertiMateDefinitionProxyObject:
	                return ObjectTypeEnum.kInsertConstraintObject;
	            case ObjectTypeEnum.kMateiMateDefinitionObject:
	            case ObjectTypeEnum.kMateiMateDefinitionProxyObject:
	                return ObjectTypeEnum.kMateConstraintObject;
	            case ObjectTypeEnum.kRotateRotateiMateDefinitionObject:
	            case ObjectTypeEnum.kRotateRotateiMateDefinitionProxyObject:
	                return ObjectTypeEnum.kRotateRotateConstraintObject;
	            case ObjectTypeEnum.kRotateTranslateiMateDefinitionObject:
	            case ObjectTypeEnum.kRotateTranslateiMateDefinitionProxyObject:
	                return ObjectTypeEnum.kRotateTranslateConstraintObject;
	            case ObjectTypeEnum.kTangentiMateDefinitionObject:
	            case ObjectTypeEnum.kTangentiMateDefinitionProxyObject:
	                return ObjectTypeEnum.kTangentConstraintObject;
	            default:
	                return ObjectTypeEnum.kMateConstraintObject;
	        }
	    }


        /// <summary>
        /// Finds the component's iMate whose name matches ignoring case. It throws
        /// ArgumentException naming the iMate and component when none does, and never returns null.
        /// </summary>
        private iMateDefinition FindiMateDef(ComponentOccurrence compo, string iMateName) {
            foreach (iMateDefinition iMateDef in compo.iMateDefinitions) {
                // Case-insensitive, so "iMate1" matches "IMATE1"; the first match in collection
                // order wins.
                if (string.Equals(iMateDef.Name, iMateName, StringComparison.OrdinalIgnoreCase)) {
                    return iMateDef;
                }
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.iMateDefinitionNotFoundInComponent, VisibleCallerName, iMateName, compo.Name));
        }

        /// <summary>
        /// Gives a new or rebuilt constraint the requested name and registers it with the manager.
        /// </summary>
        internal void SetNameAndManaged(AssemblyConstraint constraint, string newName) {
            // Names equal ignoring case are left alone unless the constraint still carries a
            // default name.
            if (!string.Equals(constraint.Name, newName, StringComparison.OrdinalIgnoreCase)) {
                constraint.Name = newName;
            }
	        else if (constraint.IsDefaultName)
	        {
	            // Renaming through a unique temporary name first forces a real assignment of
	            // newName. Otherwise, when the default name already equals newName ignoring case,
	            // the assignment would not change the name.
	            constraint.Name = CadDocUtil.GetUniqueTemporaryItemName();
	            constraint.Name = newName;
	        }
            // Registration happens on every path, including when the name was left unchanged.
            m_managedAssembly.AssemblyManager.AddedConstraint(constraint);
        }
        /// <summary>
        /// iMate result version: renames only when the name differs ignoring case, then registers
        /// it as an iMate with the manager.
        /// </summary>
        private void SetNameAndManaged(iMateResult mateResult, string newName) {
            if (!string.Equals(mateResult.Name, newName, StringComparison.OrdinalIgnoreCase)) {
                mateResult.Name = newName;
            }
            m_managedAssembly.AssemblyManager.AddediMate(mateResult);
        }
	    /// <summary>
	    /// Finds any constraint already named consName and lets the manager decide whether that
	    /// name is a forbidden duplicate; entityName only feeds the non-assembly error message.
	    /// </summary>
	    private void CheckDuplicateConstraintManage(string consName, string entityName) {
            AssemblyComponentDefinition oCompDef = GetCurrentComponentDef(entityName);
	        AssemblyConstraint constraintOnManager = ConstraintDefaultNameUtil.FindConstraint(oCompDef, consName);
			m_managedAssembly.AssemblyManager.CheckDuplicateItemManage(constraintOnManager, consName);
	    }
        /// <summary>
        /// Same check for iMate results, using the lookup that returns null when none exists.
        /// </summary>
        private void CheckDuplicateiMateManage(string consName, AssemblyComponentDefinition oCompDef) {
            iMateResult iMateOnManager = NeedCreateiMateResult(oCompDef, consName);
            m_managedAssembly.AssemblyManager.CheckDuplicateItemManage(iMateOnManager, consName);
        }
        /// <summary>
        /// Reads the component definition through the as-cast property rather than
        /// GetCurrentComponentDef, so it does not produce that method's non-assembly error.
        /// </summary>
        private void CheckDuplicateUcsConstraintsManage(string consName, string[] linkedConstraintNames)
        {
            AssemblyComponentDefinition oCompDef = AssemblyDocument.ComponentDefinition;
            AssemblyConstraint constraintOnManager = ConstraintDefaultNameUtil.FindConstraint(oCompDef, consName);
            m_managedAssembly.AssemblyManager.CheckDuplicateItemManage(constraintOnManager, consName);
            // Linked names are checked only when at least two are given, and only the first two; a
            // single linked name is not checked.
            if (linkedConstraintNames != null && linkedConstraintNames.Length >= 2) {
                AssemblyConstraint firstLinkedConstraint = ConstraintDefaultNameUtil.FindConstraint(oCompDef, linkedConstraintNames[0]);
                m_managedAssembly.AssemblyManager.CheckDuplicateItemManage(firstLinkedConstraint, linkedConstraintNames[0]);
                AssemblyConstraint secondLinkedConstraint = ConstraintDefaultNameUtil.FindConstraint(oCompDef, linkedConstraintNames[1]);
                m_managedAssembly.AssemblyManager.CheckDuplicateItemManage(secondLinkedConstraint, linkedConstraintNames[1]);
            }
        }

        #endregion Private
    }
}
