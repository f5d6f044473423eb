/*
 * Collects error messages for later display. Besides free text, it takes typed messages for a
 * native geometry type that does not fit a feature class type, for unfitting attribute or object
 * data types, for insufficient lengths and precisions, and for unusable object data values.
 * ShowErrorMessages presents what was gathered.
 */
using System;
using System.Drawing.Imaging;

namespace Autodesk.Map.IM.Map
{
	internal interface IErrorMessagesForm : IDisposable
	{
		void AddMessage(string message);
        void AddNotValidEntityTypeMessage(MapInterface.NativeEntity.NativeGeometryType nativeType, Data.FeatureClassType classType);
		void AddNotValidAttributeTypeMessage(MapInterface.NativeEntity.NativeDataType dataType, string attributeName);
		void AddNotSufficientAttributeLengthMessage(string attributeName, int realLength, int desiredLength);
        void AddNotSufficientAttributePrecisionMessage(string attributeName, int realPrecision, int desiredPrecision);
		void AddNotValidObjectDataTypeMessage(MapInterface.NativeEntity.NativeDataType dataType, string attributeName);
        void AddNotValidObjectDataValueMessage(MapInterface.NativeEntity.NativeDataType dataType, string attributeName, string stringValue);
		void ShowErrorMessages();
		void ShowErrorMessages(bool unique);
	}
}
