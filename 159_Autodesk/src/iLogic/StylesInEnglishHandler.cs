/*
 * Passes one StylesInEnglish setting to the feature and component rule objects that have been
 * assigned and skips any that are null. Targets must be assigned before the flag is set, because a
 * later assignment does not receive an earlier value.
 */
using System;

namespace iLogic
{
    public class StylesInEnglishHandler
    {
        public FeatureInRule FeatureInRule
        {
            set { m_featureInRule = value; }
        }

        public ComponentInRule ComponentInRule
        {
            set { m_componentInRule = value; }
        }

        public Boolean StylesInEnglish
        {
            set {
                if (m_featureInRule != null)
                    m_featureInRule.StylesInEnglish = value;

                if (m_componentInRule != null)
                    m_componentInRule.StylesInEnglish = value;
            }
        }

        private FeatureInRule m_featureInRule;
        private ComponentInRule m_componentInRule;
    }
}
