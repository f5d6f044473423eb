/*
 * Describes what happens to one property when a design is copied: the property itself (held by the
 * base class), an action from ActionEnum and, for actions that take a value, a value source from
 * ValueEnum. That source is either a predefined value or another property named by its system
 * name. BehaviorAction and PropertyValue are display wrappers that pair an id with a resource
 * string, and the constructor copies a PropertyValue into flat fields. Only the action, the value
 * kind and the source property's system name are written to XML. The source's display name is
 * rebuilt by ResolvePropertyDefinition from a property dictionary after loading.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
    #region helper classes (public)
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public sealed class PropertyBehavior : PropertySerializationBase
    {
        public enum ActionEnum
        {
            Copy,
            Reset,
            SetBlank,
            SetValue,
            CopyValueFrom
        }

        public enum ValueEnum
        {
            None,
            FileName,
            User,
            OrigFileName,
            CopyDate,
            RemoveiLogicRules,
            Property,
            UserDisplayName
        }

        /// <summary>
        /// Pairs an action with its display name, which ToString returns so the object can be shown
        /// directly in a list. Copy has no resource entry and shows as an empty string.
        /// </summary>
        public sealed class BehaviorAction
        {
            public BehaviorAction(ActionEnum id)
            {
                ActionId = id;
                ActionName = GetActionName(id);
            }

            public ActionEnum ActionId { get; private set; }
            public string ActionName { get; private set; }

            public override string ToString()
            {
                return ActionName;
            }

            private string GetActionName(ActionEnum id)
            {
                switch (id)
                {
                    case ActionEnum.Reset:
                        return Resource.CopyDesignPropertyBehaviorAction_Reset;
                    case ActionEnum.SetBlank:
                        return Resource.CopyDesignPropertyBehaviorAction_SetBlank;
                    case ActionEnum.SetValue:
                        return Resource.CopyDesignPropertyBehaviorAction_SetValueAs;
                    case ActionEnum.CopyValueFrom:
                        return Resource.CopyDesignPropertyBehaviorAction_CopyValueFrom;
                    default:
                        return String.Empty;
                }
            }
        }

        /// <summary>
        /// Pairs a value source with its display name. The enum constructor takes the name from
        /// resources, leaves ValueName null and gives an empty name for None and Property. The
        /// PropertyDefinition constructor marks the value as Property and stores the property's
        /// system name and display name.
        /// </summary>
        public sealed class PropertyValue
        {
            public PropertyValue(ValueEnum id)
            {
                ValueId = id;
                ValueDisplayName = GetPropertyValueName(id);
            }

            public PropertyValue(PropertyDefinition prop)
            {
                ValueId = ValueEnum.Property;
                ValueName = prop.SystemName;
                ValueDisplayName = prop.DisplayName;
            }

            /// <summary>
            /// Returns a new instance on each read.
            /// </summary>
            public static PropertyValue None
            {
                get
                {
                    return new PropertyValue(ValueEnum.None);
                }
            }

            public ValueEnum ValueId { get; private set; }
            public string ValueName { get; private set; }
            public string ValueDisplayName { get; private set; }

            public override string ToString()
            {
                return ValueDisplayName;
            }

            private string GetPropertyValueName(ValueEnum id)
            {
                switch (id)
                {
                    case ValueEnum.FileName:
                        return Resource.CopyDesignPropertyValue_FileName;
                    case ValueEnum.User:
                        return Resource.CopyDesignPropertyValue_User;
                    case ValueEnum.UserDisplayName:
                        return Resource.CopyDesignPropertyValue_UserDisplayName;
                    case ValueEnum.OrigFileName:
                        return Resource.CopyDesignPropertyValue_OrigFileName;
                    case ValueEnum.CopyDate:
                        return Resource.CopyDesignPropertyValue_CopyDate;
                    case ValueEnum.RemoveiLogicRules:
                        return Resource.CopyDesignPropertyValue_RemoveILogicRules;
                    default:
                        return String.Empty;
                }
            }
        }

        private ValueEnum m_valueEnum;
        private string m_propValueName;
        private string m_propValueDisplayName;
        private ActionEnum m_action;

        public PropertyBehavior()
        {
        }

        /// <summary>
        /// A null propValue throws when its ValueId is read.
        /// </summary>
        public PropertyBehavior(PropertyDefinition propDef, ActionEnum action, PropertyValue propValue)
            : base(propDef)
        {
            m_action = action;
            m_valueEnum = propValue.ValueId;
            m_propValueName = propValue.ValueName;
            m_propValueDisplayName = propValue.ValueDisplayName;
        }

        /// <summary>
        /// Fails when the base class cannot resolve the behavior's own property, or when the value
        /// source is a property whose system name is not in the dictionary. For a Property source
        /// that is found, it refreshes PropValueDisplayName, which is not serialized; other value
        /// kinds need no lookup.
        /// </summary>
        public override bool ResolvePropertyDefinition(PropertyDefinitionDictionary dictionary)
        {
            if (!base.ResolvePropertyDefinition(dictionary))
            {
                return false;
            }

            if (m_valueEnum == ValueEnum.Property)
            {
                PropertyDefinition pd = null;
                if (!dictionary.TryGetValue(m_propValueName, out pd))
                {
                    return false;
                }

                m_propValueDisplayName = pd.DisplayName;
            }

            return true;
        }

        [XmlElement("Action")]
        public ActionEnum Action
        {
            get { return m_action; }
            set { m_action = value; }
        }

        [XmlElement("ValueEnum")]
        public ValueEnum Value
        {
            get { return m_valueEnum; }
            set { m_valueEnum = value; }
        }

        [XmlElement("PropValueName")]
        public string PropValueName
        {
            get { return m_propValueName; }
            set { m_propValueName = value; }
        }

        /// <summary>
        /// Not written to XML, so after loading it stays null until ResolvePropertyDefinition fills
        /// it.
        /// </summary>
        [XmlIgnore]
        public string PropValueDisplayName
        {
            get { return m_propValueDisplayName; }
            set { m_propValueDisplayName = value; }
        }

        /// <summary>
        /// Builds the text shown for the action. Reset and SetBlank show their action names.
        /// SetValue and CopyValueFrom fill the MappedTo format string, SetValue with the predefined
        /// value's name and CopyValueFrom with the source property's display name. Unlike
        /// BehaviorAction, SetValue uses MappedTo here rather than the SetValueAs text.
        /// </summary>
        public string ActionDisplayName
        {
            get
            {
                switch (Action)
                {
                    case ActionEnum.Reset:
                        return Resource.CopyDesignPropertyBehaviorAction_Reset;
                    case ActionEnum.SetBlank:
                        return Resource.CopyDesignPropertyBehaviorAction_SetBlank;
                    case ActionEnum.SetValue:
                        {
                            switch (Value)
                            {
                                case ValueEnum.FileName:
                                    return string.Format(Resource.CopyDesignPropertyBehaviorAction_MappedTo, Resource.CopyDesignPropertyValue_FileName);
                                case ValueEnum.OrigFileName:
                                    return string.Format(Resource.CopyDesignPropertyBehaviorAction_MappedTo, Resource.CopyDesignPropertyValue_OrigFileName);
                                case ValueEnum.RemoveiLogicRules:
                                    return string.Format(Resource.CopyDesignPropertyBehaviorAction_MappedTo, Resource.CopyDesignPropertyValue_RemoveILogicRules);
                                case ValueEnum.CopyDate:
                                    return string.Format(Resource.CopyDesignPropertyBehaviorAction_MappedTo, Resource.CopyDesignPropertyValue_CopyDate);
                                case ValueEnum.User:
                                    return string.Format(Resource.CopyDesignPropertyBehaviorAction_MappedTo, Resource.CopyDesignPropertyValue_User);
                                case ValueEnum.UserDisplayName:
                                    return string.Format(Resource.CopyDesignPropertyBehaviorAction_MappedTo, Resource.CopyDesignPropertyValue_UserDisplayName);
                                default:
                                    break;
                            }
                            // SetValue with None or Property ends here; it returns the empty
                            // string below, as Copy does.
                            break;
                        }
                    case ActionEnum.CopyValueFrom:
                        return string.Format(Resource.CopyDesignPropertyBehaviorAction_MappedTo, PropValueDisplayName);
                    default:
                        break;
                }

                return String.Empty;
            }
        }
    }
    #endregion
}
