/*
 * Maps a client format to a server RepresentationFormat chosen from a caller-supplied candidate
 * list, keyed on the format's Type string. Only "Inventor" and "AutoCAD" are mapped, and each
 * picks from a fixed block of server values. Every other Type throws ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using Autodesk.Factory.FactoryApiCurrency.AssetLibrary;
using Autodesk.Factory.Server.CoreData.Assets;

namespace Autodesk.Factory.FactoryApiCurrency
{
    public static class RepresentationFormatExtension
    {
        public static Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat ToServerRepresentationFormat(this IRepresentationFormat format, List<Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat> candidates)
        {
            // Matching is exact and case-sensitive, so "inventor" or the 3D format's "AutoCAD 3D"
            // throws, as does a null Type. A null format throws NullReferenceException when Type
            // is read.
            switch (format.Type)
          {
            case "Inventor":
              // List.Find walks the candidates in list order and returns the first whose value is
              // 4 through 11. If none qualifies, it returns the default value of the server type
              // without throwing.
              return candidates.Find(n =>
                  n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 4 || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 5
                  || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 6 || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 7
                  || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 8 || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 9
                  || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 10 || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 11);
            case "AutoCAD":
              // Same search as the Inventor branch, over the values 12 through 19.
              return candidates.Find(n =>
                  n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 12 || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 13
                  || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 14 || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 15
                  || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 16 || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 17
                  || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 18 || n == (Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat) 19);
            // "STP" and "NWDFormat" have their own labels but throw just like the default branch.
            // The Navisworks format's Type is "Navisworks", so it also reaches the default branch.
            case "STP":
              throw new ArgumentOutOfRangeException();
            case "NWDFormat":
              throw new ArgumentOutOfRangeException();
            default:
              throw new ArgumentOutOfRangeException();
          }
        }
    }
}
