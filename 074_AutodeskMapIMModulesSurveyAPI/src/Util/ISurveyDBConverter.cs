using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
    /// <summary>Implements methods to set/get property attributes according to underlying DataBase requirement.</summary>
    public interface ISurveyDBConverter
    {
        /// <summary>Converts for instance a DataBase int attribute to an enumeration type.
        /// If the returned type is an object, to set the correct attributes the ToXmlString method has to
        /// be implemented and is recursively called.</summary>
        /// <param name="attribute">Property attribute (database value).</param>
        /// <returns>property assignment.</returns>
        object ConvertToSurvey(Autodesk.Map.IM.Data.Attribute attribute);

        /// <summary>Converts for instance an enumeration attribute of the survey to an DataBase int type.
        /// If the value is an object, to set the correct attributes the ToXmlString method has to
        /// be implemented and is recursively called.</summary>
        /// <param name="value">Property value (survey value).</param>
        object ConvertToDB(object value);

        /// <summary>
        /// Nullable: a converter may expose no runtime type.
        /// </summary>
        System.RuntimeTypeHandle? RuntimeTypeHandle { get; }
    }//ISurveyDBConverter
}//namespace
