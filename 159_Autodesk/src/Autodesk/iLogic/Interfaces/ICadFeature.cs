/*
 * Declares how rule code reaches part features by name: the Inventor feature object itself, and
 * its suppression, sketch, colour and thread settings. Most members come twice, once with only the
 * feature name and once with an object-typed component or document first. Colour and the thread
 * values travel as strings. Settings are get_/set_ method pairs whose setter takes the new value
 * last.
 */
namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// Feature in rule code: suppression, colour, sketch and thread of features by name, in the
    /// rule's document or in a named component or document.
    /// </summary>
    public interface ICadFeature
    {
        Inventor.PartFeature get_InventorFeature(object componentOrDocName, string featureName);
        Inventor.PartFeature get_InventorFeature(string featureName);
        /// <summary>
        /// Suppress and Unsuppress are declared only in the component-or-document form; name-only
        /// calls go through set_Suppressed or set_IsActive.
        /// </summary>
        void Suppress(object componentOrDocName, string featureName);
        void Unsuppress(object componentOrDocName, string featureName);
        bool get_IsActive(object componentOrDocName, string featureName);
        void set_IsActive(object componentOrDocName, string featureName, bool valb);
        bool get_IsActive(string featureName);
        void set_IsActive(string featureName, bool valb);
        void set_Suppressed(string featureName, bool valb);
        bool get_Suppressed(string featureName);
        void set_Suppressed(object componentOrDocName, string featureName, bool valb);
        bool get_Suppressed(object componentOrDocName, string featureName);
        /// <summary>
        /// Activity takes the same arguments as the object-typed IsActive and has no name-only
        /// overload.
        /// </summary>
        bool get_Activity(object componentOrDocName, string featureName);
        void set_Activity(object componentOrDocName, string featureName, bool valb);
        /// <summary>
        /// The sketch is named by a string when reading and when setting.
        /// </summary>
        string get_Sketch(object componentOrDocName, string featureName);
        void set_Sketch(object componentOrDocName, string featureName, string value);
        string get_Color(object componentOrDocName, string featureName);
        void set_Color(object componentOrDocName, string featureName, string value);
        string get_Color(string featureName);
        void set_Color(string featureName, string value);
        /// <summary>
        /// ThreadType has getters only; it is written through SetThread, which takes type,
        /// designation and class together.
        /// </summary>
        string get_ThreadType(string featureName);
        string get_ThreadType(object componentOrDocName, string featureName);
        string get_ThreadDesignation(string featureName);
        void set_ThreadDesignation(string featureName, string value);
        string get_ThreadDesignation(object componentOrDocName, string featureName);
        void set_ThreadDesignation(object componentOrDocName, string featureName, string value);
        string get_ThreadClass(string featureName);
        void set_ThreadClass(string featureName, string value);
        string get_ThreadClass(object componentOrDocName, string featureName);
        void set_ThreadClass(object componentOrDocName, string featureName, string value);
        /// <summary>
        /// Sets all three thread values in one call, while designation and class also have their
        /// own setters.
        /// </summary>
        void SetThread(string featureName, string threadType, string threadDesignation, string threadClass);
        void SetThread(object componentOrDocName, string featureName, string threadType, string threadDesignation, string threadClass);
        /// <summary>
        /// Set-only, like the edit scope of the constraint and joint objects.
        /// </summary>
        Inventor.MemberEditScopeEnum MemberEditScope { set; }
        /// <summary>
        /// Read and write; the Component object carries the same flag.
        /// </summary>
        bool StylesInEnglish { get; set; }
    }
}
