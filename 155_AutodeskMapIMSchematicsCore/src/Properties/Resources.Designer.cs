#pragma warning disable
namespace Autodesk.Map.IM.Schematics.Core.Properties {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Autodesk.Map.IM.ResXFileCodeGenerator.IMSimpleResXFileCodeGenerator", "1.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Schematics.Core.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string BONullException {
            get {
                return ResourceManager.GetString("BONullException", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ConnectionNullException {
            get {
                return ResourceManager.GetString("ConnectionNullException", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CouldNotBuildAConsecutivePathAtFeature {
            get {
                return ResourceManager.GetString("CouldNotBuildAConsecutivePathAtFeature", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CouldNotVerifyAConsecutivePathAtFeature {
            get {
                return ResourceManager.GetString("CouldNotVerifyAConsecutivePathAtFeature", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DirectionPriorityDescription {
            get {
                return ResourceManager.GetString("DirectionPriorityDescription", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DirectionPriorityHorizontal {
            get {
                return ResourceManager.GetString("DirectionPriorityHorizontal", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DirectionPriorityLeft {
            get {
                return ResourceManager.GetString("DirectionPriorityLeft", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DirectionPriorityRight {
            get {
                return ResourceManager.GetString("DirectionPriorityRight", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DirectionPrioritySetting {
            get {
                return ResourceManager.GetString("DirectionPrioritySetting", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DirectionPriorityVertical {
            get {
                return ResourceManager.GetString("DirectionPriorityVertical", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionColdNotOffsetTheDefinedGeometry {
            get {
                return ResourceManager.GetString("ExceptionColdNotOffsetTheDefinedGeometry", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionEndNodeDoesNotLieAtEndOfTheLine {
            get {
                return ResourceManager.GetString("ExceptionEndNodeDoesNotLieAtEndOfTheLine", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionStartNodeDoesNotLieAtStartOfTheLine {
            get {
                return ResourceManager.GetString("ExceptionStartNodeDoesNotLieAtStartOfTheLine", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Geoschematic {
            get {
                return ResourceManager.GetString("Geoschematic", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MultilineDistributionLeft {
            get {
                return ResourceManager.GetString("MultilineDistributionLeft", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MultilineDistributionRight {
            get {
                return ResourceManager.GetString("MultilineDistributionRight", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MultilineDistributionSymmetric {
            get {
                return ResourceManager.GetString("MultilineDistributionSymmetric", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ObjectInInvalidStateException {
            get {
                return ResourceManager.GetString("ObjectInInvalidStateException", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Orthogonal {
            get {
                return ResourceManager.GetString("Orthogonal", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchemaFeatureAlreadyPartOfGraph {
            get {
                return ResourceManager.GetString("SchemaFeatureAlreadyPartOfGraph", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchemaPlanNullException {
            get {
                return ResourceManager.GetString("SchemaPlanNullException", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SchemaTypeNotSupported {
            get {
                return ResourceManager.GetString("SchemaTypeNotSupported", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string StatusFormTextConditioningSchema {
            get {
                return ResourceManager.GetString("StatusFormTextConditioningSchema", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string StatusFormTextInitializingSchema {
            get {
                return ResourceManager.GetString("StatusFormTextInitializingSchema", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string StatusFormTextLayoutingSchema {
            get {
                return ResourceManager.GetString("StatusFormTextLayoutingSchema", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string StatusFormTextSavingSchema {
            get {
                return ResourceManager.GetString("StatusFormTextSavingSchema", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TopologyInvalid {
            get {
                return ResourceManager.GetString("TopologyInvalid", resourceCulture);
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Undef {
            get {
                return ResourceManager.GetString("Undef", resourceCulture);
            }
        }

        /// <summary>
        ///   Enthält starke typisierte KeyName-Strukturen für diese Ressource.
        /// </summary>
        public static class KeyNames {
            public const string BONullException = "BONullException";
            public const string ConnectionNullException = "ConnectionNullException";
            public const string CouldNotBuildAConsecutivePathAtFeature = "CouldNotBuildAConsecutivePathAtFeature";
            public const string CouldNotVerifyAConsecutivePathAtFeature = "CouldNotVerifyAConsecutivePathAtFeature";
            public const string DirectionPriorityDescription = "DirectionPriorityDescription";
            public const string DirectionPriorityHorizontal = "DirectionPriorityHorizontal";
            public const string DirectionPriorityLeft = "DirectionPriorityLeft";
            public const string DirectionPriorityRight = "DirectionPriorityRight";
            public const string DirectionPrioritySetting = "DirectionPrioritySetting";
            public const string DirectionPriorityVertical = "DirectionPriorityVertical";
            public const string ExceptionColdNotOffsetTheDefinedGeometry = "ExceptionColdNotOffsetTheDefinedGeometry";
            public const string ExceptionEndNodeDoesNotLieAtEndOfTheLine = "ExceptionEndNodeDoesNotLieAtEndOfTheLine";
            public const string ExceptionStartNodeDoesNotLieAtStartOfTheLine = "ExceptionStartNodeDoesNotLieAtStartOfTheLine";
            public const string Geoschematic = "Geoschematic";
            public const string MultilineDistributionLeft = "MultilineDistributionLeft";
            public const string MultilineDistributionRight = "MultilineDistributionRight";
            public const string MultilineDistributionSymmetric = "MultilineDistributionSymmetric";
            public const string ObjectInInvalidStateException = "ObjectInInvalidStateException";
            public const string Orthogonal = "Orthogonal";
            public const string SchemaFeatureAlreadyPartOfGraph = "SchemaFeatureAlreadyPartOfGraph";
            public const string SchemaPlanNullException = "SchemaPlanNullException";
            public const string SchemaTypeNotSupported = "SchemaTypeNotSupported";
            public const string StatusFormTextConditioningSchema = "StatusFormTextConditioningSchema";
            public const string StatusFormTextInitializingSchema = "StatusFormTextInitializingSchema";
            public const string StatusFormTextLayoutingSchema = "StatusFormTextLayoutingSchema";
            public const string StatusFormTextSavingSchema = "StatusFormTextSavingSchema";
            public const string TopologyInvalid = "TopologyInvalid";
            public const string Undef = "Undef";
        }
    }
}
#pragma warning restore
