/*
 * Declares the disposable contract for feature handlers: re-reading features by FID from a
 * graphics connection, digitizing a new one, and naming its MapLogic member.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Map.FeatureHandling
{
    internal interface IFeatureHandling : IDisposable
    {
        Feature[] UpdateFeatures(long[] FIDs, FeatureClass fc, MapInterface mapInterface, int graphicsConnection);
        Feature DigitizeFeatures(FeatureClass featureClass, MapInterface mapInterface, int graphicsConnection, string prompt, bool onlyOne);
        MapLogic.Members GetDigitizeMember();
        event EventHandler Disposed;
    }
}
