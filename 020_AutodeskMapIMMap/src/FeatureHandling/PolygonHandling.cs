/*
 * Lets the user digitize a polygon through MapInterface and wraps it in a new feature of the given
 * class. The polygon needs at least three vertices and must pass TestIntegrity; a clockwise
 * polygon is reversed to counterclockwise. Duplicate adjacent vertices within the class tolerance
 * are then removed. Each failure writes a message and returns null instead of throwing, except an
 * IMException raised before any polygon exists, which is rethrown.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic.Exceptions;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Map.FeatureHandling
{
    internal class PolygonHandling : PolyFeatureHandling
    {
        /// <summary>
        /// Receives user input of a polygon.
        /// </summary>
        public override Feature DigitizeFeatures(FeatureClass featureClass, MapInterface mapInterface, int graphicsConnection, string prompt, bool onlyOne)
        {
            if (featureClass == null)
                return null;

            Polygon pg = null;

            try
            {
                pg = mapInterface.DigitizePolygon(graphicsConnection, prompt, featureClass.Name, featureClass.Dimensions, onlyOne);

                if (pg == null)
                {
                    mapInterface.WriteMessage(Resources.sDigitizePolygonsAborted);
                    return null;
                }
                else if (pg.Count >= 3)
                {
                    pg.TestIntegrity();

                    //Always make the polygon counterclockwise.
                    if (pg.IsClockwise)
                            pg.Reverse();
                }
                else
                {
                    // Fewer than three vertices cannot enclose an area, so a two-click input, for
                    // example, is rejected here.
                    mapInterface.WriteMessage(Resources.msgTooFewPolygonPoints, true);
                    return null;
                }
            }
            catch (InvalidGeometryException)
            {
                mapInterface.WriteMessage(Resources.msgPolygonInvalid, true);
                return null;
            }
            catch (IMException)
            {
                // An IMException after digitizing succeeded counts as an invalid polygon. One
                // thrown by DigitizePolygon itself, with pg still null, goes on to the caller.
                if (pg != null)
                {
                    mapInterface.WriteMessage(Resources.msgPolygonInvalid, true);
                    return null;
                }
                else
                    throw;
            }
            catch (IndustryModelException e)
            {
                mapInterface.WriteMessage(e.Message + "\nSource: " + e.Source);
                return null;
            }

			try
			{
				// The removal message appears only when vertices were actually dropped and the map
				// interface implements DigitizePolygon.
				if (pg.RemoveDuplicateAdjacentVertices(featureClass.Tolerance) && mapInterface.IsImplemented(MapInterface.ImplementedMask.DigitizePolygon))
				{
					mapInterface.WriteMessage(Resources.DuplicateAdjacentVerticesRemoved);
				}
			}
			catch (IMException e)
			{
				mapInterface.WriteMessage(Resources.ErrorCreatingPolygon + "\n" + e.Message);
				return null;
			}
			catch (IndustryModelException e)
			{
				mapInterface.WriteMessage(Resources.ErrorCreatingPolygon + "\n" + e.Message);
				return null;
			}

			Feature f = featureClass.CreateFeature();

            f.Geometry = pg;

            return f;
        }

        public override MapLogic.Members GetDigitizeMember()
        {
            return MapLogic.Members.DigitizePolygon;
        }
    }
}
