using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.FeatureHandling;
using Autodesk.Map.IM.Map.NativeEntityChecker;
using Autodesk.Map.IM.Map.MeasuringUnitOptions;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Util;
using JetBrains.Annotations;
using System;
using System.Linq;
using System.Collections;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Config;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Jobs3;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// Implementation of MapLogic
	/// </summary>
	internal partial class MapLogicImpl : MapLogic
	{
		#region interface ISpatialOperations
		#region IMapLogic
		/// <summary>
		/// Digitize features in current Document
		/// </summary>
		/// <param name="featureClass">
		/// class of features
		/// </param>
		/// <param name="digiType">
		/// type of digitizing
		/// </param>
		/// <param name="prompt">
		/// prompt string to show in command line during digitizing (see console application)
		/// </param>
		/// <param name="onlyOne">
		/// return on first created child feature?
		/// </param>
		/// <param name="compoundParent">
		/// feature to use as parent feature for all features
		/// </param>
		/// <param name="insertDelegate">
		/// defines a method that is used to insert the digitized feature
		/// </param>
		/// <param name="questionForCompounds">
		/// question, that is asked in the compound mode, defaults to "Would you like to digitize another child feature (\"n\" to end digitizing of another child features)?"
		/// </param>
		/// <param name="userDefinedOrientation">
		/// true means orientation of points is defined by the user instead of being aligned along
		/// line geometries they are created on. If false, then the whole feature will be inserted even if user
		/// is digitizing only points to a featureclass, which has its ORIENTATION column to be user defined
		/// </param>
		/// <param name="userDefinedElevation">
		/// true means that in 3D mode you will be routet through the dialog box for setting the Z value before the feature
		/// will be inserted  if user is digitizing only single points to a featureclass, which has its 
		/// internal Z column to be user defined. If false, then the feature  will be inserted even if user
		/// is digitizing only points to a featureclass, which has its internal Z column to be user defined.
		/// </param>
		/// <returns>digitized features</returns>
		public override FeatureList DigitizeFeatures([NotNull] FeatureClass featureClass,
			FeatureClassType digiType, string prompt, string questionForCompounds, bool onlyOne, [CanBeNull] Feature compoundParent,
			[NotNull] InsertFeatureDelegate insertDelegate, bool? userDefinedOrientation, bool? userDefinedElevation)
		{
			#region ArgumentCheck
			if (featureClass == null)
				throw new ArgumentNullException("featureClass");
			if (insertDelegate == null)
				throw new ArgumentNullException("insertDelegate");
			#endregion
			string questionForCompoundsDefault = Properties.Resources.WouldYouLikeToDigitizeAnotherChildFeature;
			FeatureList res = new FeatureList();
			CheckMemberValidity(Members.DigitizeFeatures);
			if (!IsConnected(false))
				return res;
			long fidParent = -1;
			bool addFeature = false;
			FeatureClassType fcType = featureClass.Type;
			FeatureClass feaClass = null;

			// checks if the feature class is compound and prepares intermediary local variable accordingly
			// we want to digitize compounds sequentially i.e. first parent and then child features
			if (fcType == FeatureClassType.CompoundLineString || fcType == FeatureClassType.CompoundPolygon)
			{
				// compound feature class requested
				if (compoundParent == null)
				{
					// no given id of parent -> we want to digitize 1 parent and at least 1 child
					addFeature = true;
					// No parent was supplied, so this call creates the parent itself. addFeature
					// later tells cleanup that the parent was made here and must be deleted if no
					// child follows.
					feaClass = featureClass;
				}
				else
				{
					// we have a given parent -> we want to digitize 1 child only
					addFeature = false;
					// With a given parent, the parent's own class decides which child class is
					// digitized, not the class passed in. The two can differ when a sibling
					// compound class is passed.
					feaClass = compoundParent.FeatureClass;
				}
				// From here on featureClass and fcType describe the child class, so the geometry
				// prompt and the insert both target children. feaClass keeps the parent class.
				featureClass = feaClass.CompoundChildFeatureClass;
				fcType = featureClass.Type;
			}
			else if (featureClass.IsCompoundChildFeatureClass)
			{
				// child feature class requested -> digitize 1 child
				addFeature = false;
				feaClass = featureClass.ParentFeatureClass;
			}
			// The flag is saved here and restored in the finally block, so every early return
			// inside the try still puts the caller's selection regen setting back.
			bool spatialSelectInRegen = _spatialSelectInRegen;
			// Only a Collection class lets the caller pick the geometry type. Any other class
			// forces digitizing with its own type, whatever digiType was passed.
			if (fcType != FeatureClassType.Collection)
				digiType = fcType;
			// do not regen after selection, user is waiting for digitizing
			_spatialSelectInRegen = false;
			SetFocus();
			// The burst is kept open while the user draws. After each successful insert it is
			// disposed so the map regenerates, and a new one is opened before the next round.
			MapDrawBurst burst = InitiateDrawBurst();
			try
			{
				// if feature class has parent, chose it
				if (feaClass != null)
				{
					string str = Properties.Resources.ThisIsACompoundFeatureClass;
					Message(str);
					if (compoundParent != null)
					{
						fidParent = compoundParent.FID;
					}
					else if (addFeature)
					{
						// also digitize parent
						Feature parent = feaClass.CreateFeature();
						// The parent is inserted before any child is drawn, because each child
						// needs the parent FID. If no child is ever inserted, the cleanup below
						// deletes this parent again.
						if (!feaClass.InsertFeature(ref parent, true))
						{
							_application.MessageBox(Properties.Resources.CreatingOfParentFeatureFailed, ProductInfo.CurrentProductName);
							return res;
						}
						fidParent = parent.FID;
						// The parent goes into the result first. Count 1 at the end therefore
						// means "parent only, no children", which triggers the cleanup.
						res.Add(parent);
					}
					else
					{
						// Choosing an existing parent needs spatial selection on the map. Without
						// it the user is told which member is missing, and nothing is digitized.
						if (!IsValid(Members.ChooseFeature))
						{
							string format = Properties.Resources.YouAreAboutToDigitizeAFeature;
							string name = featureClass.Caption;
							Members member = Members.ChooseFeature;
							string msg = string.Format(format, name, member.ToString());
							_application.MessageBox(msg, ProductInfo.CurrentProductName);
							return res;
						}
						string promptSelectFeature = Properties.Resources.PleaseSelectTheParentOrSiblingFeature;
						string promptWrongTypeSelected = Properties.Resources.ThisIsNotAParentOrSiblingFeature;
						// The loop repeats until the user picks a feature of the right compound
						// family, or cancels. Cancelling returns the still empty result.
						while (fidParent < 0)
						{
							if (!ChooseFeature(promptSelectFeature, out Feature fea, out FeatureClass fcs, out int _, out int _))
								return res;
							long pFID = -1;
							FeatureClassType fcsType = fcs.Type;
							if (fcsType == FeatureClassType.CompoundLineString || fcsType == FeatureClassType.CompoundPolygon)
							{
								// A compound parent was picked directly, so its own class ID is
								// the one compared with feaClass.ID.
								pFID = fcs.ID;
								fidParent = fea.FID;
							}
							else if (fcs.IsCompoundChildFeatureClass)
							{
								// A sibling child was picked, so its parent class and its parent
								// feature are used instead. fidParent is set before the check and
								// reset to -1 on a mismatch, which keeps the loop going.
								pFID = fcs.ParentFeatureClassID;
								fidParent = fea.CompoundParentFeature.FID;
							}
							if (pFID != feaClass.ID)
							{
								Message(promptWrongTypeSelected);
								fidParent = -1;
							}
						}
					}
				}

				if (BeforeDigitizeFeatures != null)
				{
					BeforeDigitizeFeaturesEventArgs args = new BeforeDigitizeFeaturesEventArgs(featureClass);
					BeforeDigitizeFeatures(this, args);
				}

				// digitize features in a loop, because user may wish to digitize several child features
				while (true)
				{
					// A second digitizing session cannot start while another is active. The loop
					// ends with whatever has been collected so far.
					if (featureHandlingFactory.IsBusy)
					{
						Message(Properties.Resources.msgDigitizationOperationInProgress);
						break;
					}
					FeatureHandling.IFeatureHandling fh = featureHandlingFactory.Create(digiType);
					if (fh == null)
					{
						// if not supported by products, quit loop
						string geomType = string.Format(Properties.Resources.DigitizingOfGeometryTypeNotSupported, fcType.ToString());
						Message($"\n{geomType}\n");
						break;
					}
					Feature feature;
					using (fh)
					{
						Members digitizeMember = fh.GetDigitizeMember();
						if (!IsValid(digitizeMember))
						{
							// The handler names the member its geometry type needs. An invalid
							// member is an error for the caller, not a quiet cancel.
							throw new NotValidInCurrentContextException(Enum.GetName(typeof(Members), digitizeMember));

						}
						if (_mapInterface == null)
							break;
						feature = fh.DigitizeFeatures(featureClass, _mapInterface, _graphicsConnection, prompt, onlyOne);
					}
					// A null feature or a null geometry means the user ended input, for example
					// with a right click. It is the normal way out of the loop.
					if (feature == null || feature.Geometry == null)
					{
						// user had right clicked on the map, quit loop
						break;
					}
					else if (!feature.Geometry.ValidateGeometry(feature.FeatureClass.Tolerance))
					{
						_mapInterface.WriteMessage(string.Format(Properties.Resources.error_InvalidDigitizedFeatureGeometry, featureClass.Caption), true);
						break;
					}
					#region Additional point handling
					if (digiType == FeatureClassType.Point || digiType == FeatureClassType.Label)
					{
						// An explicit true or false from the caller wins. Only null falls back to
						// the feature class setting. The same rule applies to elevation below.
						if ((userDefinedOrientation != null && userDefinedOrientation.Value) || (userDefinedOrientation == null && featureClass.UserDefinedOrientation))
						{
							// get default orientation for this feature class from user tags
							UserTagKey key = new UserTagKey(typeof(MeasuringUnitDoubleOption), feature.FeatureClass.Name);
							// The last orientation entered for this class is stored in the user
							// tags and offered as the default. With no stored tag, the connection
							// default in azimuth units is used.
							if (!_tbConnection.UserTags.TryGetValue(key, out MeasuringUnitDoubleOption option))
							{
								option = new MeasuringUnitDoubleOption(_tbConnection.GetUnit(MeasuringUnitType.Angle), _tbConnection.DefaultOrientation);
							}
							string prompt2 = Properties.Resources.PleaseSelectOrientationForThisPoint;
							double orientationRad;
							if (!GetOrientation(prompt2, (Point)feature.Geometry, option, out orientationRad))
								break;
							// convert azimuth to default unit as indicated by tools options
							// assume that GetOrientation() returns values always in radians
							double defaultOrientation = Autodesk.Map.IM.Data.UnitSupport.Conversion.BetweenAzimuths(orientationRad, MeasuringUnit.RadianCounterClockwise, Math.PI / 2, _tbConnection.GetUnit(MeasuringUnitType.Angle), Math.PI / 2);
							// set it in the attributes so one can insert it into the FeaClass later
							feature.Attributes[NAME_POINT_ORIENTATION].Value = defaultOrientation;
							// store it into users tags
							option = new MeasuringUnitDoubleOption(_tbConnection.GetUnit(MeasuringUnitType.Angle), defaultOrientation);
							// The old tag is removed before the new one is added, so the tag store
							// holds one entry per key. This relies on Add not replacing an
							// existing key.
							_tbConnection.UserTags.Remove(key);
							_tbConnection.UserTags.Add(key, option, false);
						}
						if (digiType == FeatureClassType.Point)
						{
							if ((userDefinedElevation != null && userDefinedElevation.Value) || (userDefinedElevation == null && featureClass.UserDefinedElevation))
							{
								Point pt = (Point)feature.Geometry;
								double? defValue;
								// A 3D class offers the point's own Z as the default height. A 2D
								// class offers the height entered last in this map session, which
								// may be null.
								if (featureClass.Dimensions > 2) defValue = pt.Z;
								else defValue = lastEnteredPointHeight;

								MapPromptDoubleOptions opt = new MapPromptDoubleOptions(Properties.Resources.EnterHeightOfPoint, defValue);
								MapPromptDoubleResult result = GetNumber(opt);
								// Any status other than OK ends digitizing, and this feature is
								// not inserted.
								if (result.Status != MapPromptStatus.OK)
									break;
								if (featureClass.Dimensions > 2)
								{
									// A 3D class stores the height in the geometry. A 2D class
									// stores it in the Z attribute instead.
									pt.Z = result.Value.Value;
								}
								else
								{
									feature.Attributes["Z"].Value = result.Value;
								}
								lastEnteredPointHeight = result.Value;
							}
						}
						SearchNeighbourPoints(feature, (Point)feature.Geometry);
					}
					else if (digiType == FeatureClassType.LineString && ProductInfo.CurrentlyRunning == Product.Web)
					{
						SearchNeighbourPoints(feature, (LineString)feature.Geometry);
					}
					// For dimension help lines, the parent is the dimension label the user picks.
					// If the user picks nothing, NAME_FID_PARENT is left as it is.
					if (MapCommon.IsDimensionHelpLine(featureClass) && ChooseDimensionLabel(featureClass.ParentFeatureClass, out long parentFid))
						feature.Attributes[NAME_FID_PARENT].Value = parentFid;
					#endregion
					// A compound parent sets the parent FID last, so it replaces any value set
					// above.
					if (feaClass != null && fidParent > -1)
						feature.Attributes[NAME_FID_PARENT].Value = fidParent;
					using (AcquireUndoLock(AcquireLockMode.Digitize))
					{
						// The undo lock wraps only the insert, so one undo step holds exactly one
						// digitized feature.
						bool inserted = insertDelegate(ref feature, true);
						if (inserted)
						{
							// regen after disposal of draw interrupting the following burst
							burst.RegenerateAfterDisposal = true;
							burst.Dispose();
							burst = null;
							res.Add(feature);
							if (onlyOne)
								break;
							// ask to digitize more child features only if there is a parent feature class
							if (feaClass != null && GetYesNo(questionForCompounds ?? string.Format(questionForCompoundsDefault, fidParent), Properties.Resources.Digitize) == false)
								break;
						}
						else
						{
							// A failed insert with onlyOne set ends the loop. Otherwise the user
							// may simply draw again.
							if (onlyOne)
								break;
						}
					}

					if (burst == null)
						burst = InitiateDrawBurst();
				} // loop

				// cleanup compound parent if it is created during the process but no features digitized
				if (addFeature && res.Count == 1)
				{
					// Only the parent created by this call is in the result, so no child was
					// added. The orphan parent is deleted and an empty list is returned.
					feaClass.DeleteFeature(fidParent);
					res.Clear();
				}
			}
			catch (System.Exception e)
			{
				// cleanup compound parent if it is created during the process but exception occured, but no features digitized
				if (addFeature && res.Count == 1)
				{
					try
					{
						// A failure while deleting is ignored here, so the original exception is
						// the one that gets handled or rethrown.
						feaClass.DeleteFeature(fidParent);
					}
					catch { }
					res.Clear();
				}
				// Unhandled exceptions are rethrown. The after-event and the restored state in
				// finally still run.
				if (!MapCommon.HandleFeatureClassGeneric(_application, e, featureClass))
					throw;
			}
			finally
			{
				// AfterDigitizeFeatures fires on every path, including early returns and
				// exceptions. Handlers must not assume that anything was digitized.
				if (AfterDigitizeFeatures != null)
				{
					AfterDigitizeFeaturesEventArgs args = new AfterDigitizeFeaturesEventArgs(featureClass);
					AfterDigitizeFeatures(this, args);
				}
				_spatialSelectInRegen = spatialSelectInRegen;
				if (burst != null)
					burst.Dispose();
			}
			return res;
		}
		/// <summary>
		/// Digitize features in current Document
		/// </summary>
		/// <param name="featureClass"></param>
		/// <param name="digiType"></param>
		/// <param name="prompt">prompt string to show in command line during digitizing (see console application)</param>
		/// <param name="onlyOne">return on first created child feature</param>
		/// <param name="parentFeature">feature to set as compound parent on created features </param>
		/// <param name="attributeName">name of attribute the digitized feature will be connected trough</param>
		/// <returns>digitized features</returns>
		public override FeatureList DigitizeFeatures(FeatureClass featureClass, FeatureClassType digiType, string prompt, bool onlyOne,
			Feature parentFeature, string attributeName)
		{
			#region ArgumentChecks
			if (parentFeature == null)
				throw new ArgumentNullException("parentFeature");
			if (String.IsNullOrEmpty(attributeName))
				throw new ArgumentNullException("attributeName");
			#endregion
			// The delegate first deletes the parent's existing related features of this kind, so
			// the parent ends up with exactly one such feature, the new one.
			InsertFeatureDelegate insert = delegate (ref Feature feature, bool applyContraints)
			{
				// remove all other objects from feature, based on the owner attribute: the compound
				// children, or the parent's related children of the new feature's class
				long childClassId = feature.FeatureClass.ID;
				IList<Feature> features = attributeName.Equals(NAME_FID_PARENT) ?
					parentFeature.CompoundChildFeatures : parentFeature.ChildFeatures.Where(child => child.FeatureClass.ID == childClassId).ToList();

				foreach (Feature childFeature in features)
					childFeature.FeatureClass.DeleteFeature(childFeature.FID);
				// set the current feature owner
				if (feature.FeatureClass.Dimensions == parentFeature.FeatureClass.Dimensions)
				{
					if (attributeName.Equals(NAME_FID_PARENT))
					{
						// A compound child holds the parent FID only; the parent class is the
						// compound link of its class.
						feature.Attributes[NAME_FID_PARENT].Value = parentFeature.FID;
						return feature.FeatureClass.InsertFeature(ref feature, applyContraints);
					}
					else
					{
						feature.Attributes[attributeName].Value = parentFeature.FID;
						return feature.FeatureClass.InsertFeature(ref feature, applyContraints);
					}
				}
				else
				{
					string format = Properties.Resources.FeaturesHaveDifferentDimensions;
					string msg = string.Format(format, parentFeature.FeatureClass.Caption, feature.FeatureClass.Caption);
					throw new DimensionalityOfFeatureClassesDoesNotMatchException(NotificationLevel.Warning, msg);
				}
			};
			// Orientation is passed as null, so the class setting decides it. Elevation is left at
			// its default.
			return DigitizeFeatures(featureClass, digiType, prompt, null, onlyOne, null, insert, null);
		}


		/// <summary>
		/// Finds geometry in a dimension label.
		/// </summary>
		/// <param name="parentFeatureClass">The parent feature class.</param>
		/// <param name="parentFid">The parent feature class fid.</param>
		/// <returns>If the user has selected a valid feature of the given featureclass.</returns>
		private bool ChooseDimensionLabel(FeatureClass parentFeatureClass, out long parentFid)
		{
			// -1 is returned whenever the user cancels or picks something that does not fit.
			parentFid = -1;
			if (_mapInterface == null)
				return false;
			// Use MapWindow that for this FeatureClass is currently selected
			if (_mapInterface.ChooseFeature(_graphicsConnection,
				String.Format(Properties.Resources.msgSelectFeatureOf, parentFeatureClass.Name),
				out parentFid, out long feaClassId, out int _, out int _) != MapPromptStatus.OK)
				return false;
			if (_tbConnection == null)
				return false;
			FeatureClass parentFC = _tbConnection.FeatureClasses[feaClassId];
			if (parentFC == null)
				return false;
			// Check if parent is a view ...
			if (ViewSupport.GetFeatureClassFromView(parentFC, parentFid, out FeatureClass deriveredFacaCl) && deriveredFacaCl != null)
				parentFC = deriveredFacaCl;	// use the derived one
			// check that this is a FeatureClass of which a DieminsionLabel could be 
			if (parentFC == null || parentFC != parentFeatureClass)
				return false;
			return true;
		}

		#region SpatialSelection
		/// <summary>
		/// Digitize an inner ring to a polygon feature.
		/// This method is called directly without any event being processed, only useful for API calls
		/// </summary>
		/// <param name="feature">Feature to digitize inner ring</param>
		/// <param name="prompt">prompt</param>
		/// <returns>feature with changed geometry</returns>
		public override Feature DigitizeInnerRing(Feature feature, string prompt)
		{
			CheckMemberValidity(Members.DigitizeInnerRing);
			return DigitizeOrInsertInnerRing(feature, prompt, true);
		}
		/// <summary>
		/// Insert an inner ring to a given polygon feature
		/// This method is called directly without any event being processed, only useful for API calls
		/// </summary>
		/// <param name="feature">Feature to insert the inner ring to (must be a polygon feature)</param>
		/// <param name="prompt">Prompt</param>
		/// <returns>feature with changed geometry</returns>
		public override Feature InsertInnerRing(Feature feature, string prompt)
		{
			CheckMemberValidity(Members.DigitizeInnerRing);
			return DigitizeOrInsertInnerRing(feature, prompt, false);
		}
		/// <summary>
		/// Insert geometry (entities) that is currently digitized in the CAD environment into the current Document
		/// </summary>
		/// <param name="featureClass">class of features</param>
		/// <param name="prompt">prompt string to show in command line during digitizing (see console application)</param>
		/// <param name="onlyOne">return on first created child feature</param>		
		/// <returns>features for which entities were inserted in current Document</returns>
		public override FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass, string prompt, bool onlyOne)
		{
			return InsertEntitiesFromGraphics(featureClass, prompt, onlyOne, null);
		}
		/// <summary>
		/// Insert geometry (entities) that currently is digitized into the current Document
		/// </summary>
		/// <param name="featureClass">class of features</param>
		/// <param name="prompt">prompt string to show in command line during digitizing (see console application)</param>
		/// <param name="onlyOne">return on first created child feature</param>		
		/// <param name="compoundParent">feature parent feature for compound features. (If null, no parent ID are set on the archived feature)</param>
		/// <returns>features for which entities were inserted in current Document</returns>
		public override FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass,
			string prompt, bool onlyOne, Feature compoundParent)
		{
			// An empty protection set means every matching stored feature may be replaced.
			return InsertEntitiesFromGraphics(featureClass, prompt, onlyOne, compoundParent, new Autodesk.Map.IM.Collections.Generic.HashSet<long>());
		}
		/// <summary>
		/// Insert geometry (entities) that currently is digitized into the current Document
		/// </summary>
		/// <param name="featureClass">class of features</param>
		/// <param name="prompt">prompt string to show in command line during digitizing (MapTac editors only)</param>
		/// <param name="onlyOne">return on first created child feature</param>		
		/// <param name="compoundParent">feature to be connected as a parent of created features (If null, no parent ID are set on the archived feature)</param>
		/// <param name="featuresToProtect"></param>
		/// <returns>features for which entities were inserted in current Document</returns>
		public override FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass,
			string prompt, bool onlyOne, Feature compoundParent, Autodesk.Map.IM.Collections.Generic.HashSet<long> featuresToProtect)
		{
			InsertFeatureDelegate insert;
			if (!featureClass.IsCompoundChildFeatureClass && (featureClass.Type == FeatureClassType.CompoundPolygon || featureClass.Type == FeatureClassType.CompoundLineString))
			{
				// For a compound parent class the delegate inserts into the child class. The
				// called method switches featureClass to the child as well.
				insert = featureClass.CompoundChildFeatureClass.InsertFeature;
			}
			else
			{
				insert = featureClass.InsertFeature;
			}
			return InsertEntitiesFromGraphics(featureClass, prompt, onlyOne, compoundParent, insert, featuresToProtect);
		}
		/// <summary>
		/// Insert geometry (entities) that is currently digitized in the CAD environment into the current Document
		/// </summary>
		/// <param name="featureClass">class of features</param>
		/// <param name="prompt">prompt string to show in command line during digitizing (see console application)</param>
		/// <param name="onlyOne">return on first created child feature</param>
		/// <param name="compoundParent">feature parent feature for compound features. (If null, no parent ID are set on the archived feature)</param>
		/// <param name="insertDelegate">define a method how to persist the new Geometry</param>
		/// <returns>features for which entities were inserted in current Document</returns>
		public override FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass,
			string prompt, bool onlyOne, Feature compoundParent, InsertFeatureDelegate insertDelegate)
		{
			return InsertEntitiesFromGraphics(featureClass, prompt, onlyOne, compoundParent, insertDelegate, null);
		}

		/// <summary>
		/// Insert geometry (entities) that is currently digitized in the CAD environment into the current Document
		/// </summary>
		/// <param name="featureClass">class of features</param>
		/// <param name="prompt">prompt string to show in command line during digitizing (MapTac editors only)</param>
		/// <param name="onlyOne">return on first created child feature</param>
		/// <param name="compoundParent">feature parent feature for compound features. (If null, no parent ID are set on the archived feature)</param>
		/// <param name="insertDelegate">define a method how to persist the new Geometry</param>
		/// <param name="featuresToProtect">Feature ids which must not be selected for deletion even if totally within new feature selection</param>
		/// <returns>features for which entities were inserted in current Document</returns>
		public override FeatureList InsertEntitiesFromGraphics(FeatureClass featureClass,
			string prompt, bool onlyOne, Feature compoundParent, InsertFeatureDelegate insertDelegate, Autodesk.Map.IM.Collections.Generic.HashSet<long> featuresToProtect)
		{
			#region ArgumentChecks
			if (featuresToProtect == null)
				featuresToProtect = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
			#endregion
			FeatureList features = new FeatureList();

			// Inside a job the selected job must be editable. Otherwise its reason is shown and
			// nothing is inserted.
			if (featureClass.Connection.IsJobEnabled)
			{
				string reason;
				if (!featureClass.Connection.Jobs.Selected.IsInEditableState(out reason))
				{
					_application.MessageBox(reason, ProductInfo.CurrentProductName);
					return features;
				}
			}

			CheckMemberValidity(Members.InsertEntitiesFromGraphics);
			if (!IsConnected(false))
				return features;
			bool spatialSelectInRegen = _spatialSelectInRegen;
			ArrayList entitiesToDelete = new ArrayList();
			ArrayList EIDs = new ArrayList();
			int dimension = featureClass.Dimensions;
			IErrorMessagesForm errorMessages = formProvider.CreateErrorMessageForm(_tbConnection, new MessageDelegate(Message));
			long fidParent = -1;
			FeatureClassType classType = featureClass.Type;
			FeatureClass parentFeatureClass = null;
			if (classType == FeatureClassType.CompoundLineString || classType == FeatureClassType.CompoundPolygon)
			{
				// Compound classes cannot pick a parent here. The parent must be passed in, unlike
				// in DigitizeFeatures.
				if (compoundParent == null)
				{
					_application.MessageBox(Properties.Resources.FunctionNotAllowedForCompoundFeatureClasses, ProductInfo.CurrentProductName);
					return features;
				}
				parentFeatureClass = compoundParent.FeatureClass;
				featureClass = parentFeatureClass.CompoundChildFeatureClass;
				classType = featureClass.Type;
			}
			else if (featureClass.IsCompoundChildFeatureClass)
			{
				parentFeatureClass = featureClass.ParentFeatureClass;
			}
			Message(prompt + "\n");
			// A null result means the user cancelled the entity selection. Nothing has changed at
			// that point.
			MapInterface.NativeEntity[] nativeEntities = _mapInterface.GetNativeEntities(docCoordSys, dimension, onlyOne);
			if (nativeEntities == null)
				return features;

			bool nativeEntityPartOfTB = false;
			// The user is asked about replacing existing features only when some selected entity
			// belongs to a stored feature that is not protected.
			foreach (MapInterface.NativeEntity nEnt in nativeEntities)
			{
				if (nEnt.PartOfTB && !featuresToProtect.Contains(nEnt.FID))
				{
					nativeEntityPartOfTB = true;
					break;
				}
			}
			Action action = Action.DidNotAskYet;
			try
			{
				#region parent and child
				if (parentFeatureClass != null)
				{
					string str = Properties.Resources.ThisIsACompoundFeatureClass;
					Message(str);
					if (compoundParent != null)
					{
						fidParent = compoundParent.FID;
					}
					else if (featureClass.IsCompoundChildFeatureClass)
					{
						if (!IsValid(Members.ChooseFeature))
						{
							string format = Properties.Resources.YouAreAboutToInsertAFeature;
							string name = featureClass.Caption;
							Members member = Members.ChooseFeature;
							string msg = string.Format(format, name, member.ToString());
							_application.MessageBox(msg, ProductInfo.CurrentProductName);
							return features;
						}
						string promptSelectFeature = Properties.Resources.PleaseSelectTheParentOrSiblingFeature;
						string promptWrongTypeSelected = Properties.Resources.ThisIsNotAParentOrSiblingFeature;
						while (fidParent < 0)
						{
							long pFID = -1;
							if (!ChooseFeature(promptSelectFeature, out Feature fea, out FeatureClass fcs, out int _, out int _))
								return features;
							FeatureClassType fcsType = fcs.Type;
							if (fcsType == FeatureClassType.CompoundLineString || fcsType == FeatureClassType.CompoundPolygon)
							{
								pFID = fcs.ID;
								fidParent = fea.FID;
							}
							else if (fcs.IsCompoundChildFeatureClass)
							{
								pFID = fcs.ParentFeatureClassID;
								fidParent = fea.CompoundParentFeature.FID;
							}
							if (pFID != parentFeatureClass.ID)
							{
								Message(promptWrongTypeSelected);
								fidParent = -1;
							}
						}
					}
					else
					{
						// The parent class is set but no parent is given and the class is not a
						// child class. This follows from the compound check above, so it is
						// reported as an internal error.
						_application.MessageBox(Properties.Resources.InternalError, ProductInfo.CurrentProductName);
						return features;
					}
				}
				#endregion
				MapDrawBurst burst = base.InitiateDrawBurst();
				try
				{
					// The question is asked on this thread before the progress bar starts its
					// worker, because the worker must not show dialogs.
					if (nativeEntityPartOfTB && action == Action.DidNotAskYet)
					{
						// Ask the user now because we don't want to have this transaction as a progress bar thread.
						using (IInsertEntitiesActionForm actionF = formProvider.CreateInsertEntitiesActionForm(_application))
						{
							action = actionF.WhatToDo;
						}
					}
					ProgressBar.WorkerMethodDelegate createNewFeature = delegate
					{
						CreateFeaturesFromNativeEntities(nativeEntities, featureClass, classType, parentFeatureClass, fidParent, insertDelegate,
							featuresToProtect, action, features, entitiesToDelete, EIDs, errorMessages, ref burst);
					};
					using (ProgressBar pb = new ProgressBar(!(ProductInfo.CurrentlyRunning == Product.Web), createNewFeature))
					{
						// The burst is passed by ref into the worker, which may replace it. The
						// Finished handler and the finally block both dispose whichever one is
						// current.
						pb.Finished += new EventHandler<ProgressBarEventArgs>((object sender, ProgressBarEventArgs e) => { burst?.Dispose(); });
						pb.ShowProgressBar(Properties.Resources.CreateNewFeatureFromGeometryProgress, true);
						// Conflicting features and drawing entities are removed only after the
						// worker has finished. This keeps the source entities alive while their
						// features are built.
						if (entitiesToDelete.Count > 0)
							DeleteConflictingFeatures(entitiesToDelete, _application.Documents, errorMessages);
						if (EIDs.Count > 0 && _mapInterface.IsImplemented(MapInterface.ImplementedMask.EraseNativeEntities))
						{
							_mapInterface.EraseNativeEntities((long[])EIDs.ToArray(typeof(long)));
						}
					}
				}
				finally
				{
					burst?.Dispose() ;
				}
				errorMessages.ShowErrorMessages(true);
			}
			finally
			{
				_spatialSelectInRegen = spatialSelectInRegen;
				errorMessages?.Dispose();
			}
			return features;
		}
		/// <summary>
		/// Creates one feature of the class for each selected drawing entity whose type fits the class
		/// (the native entity checkers say why one does not), linked to the compound parent when there
		/// is one, and inserted through the delegate. The entity of a stored, unprotected feature is
		/// kept for deletion when the user chose to erase the existing features; any other entity of a
		/// new feature is erased from the drawing, which shows the feature instead.
		/// </summary>
		private void CreateFeaturesFromNativeEntities(MapInterface.NativeEntity[] nativeEntities, FeatureClass featureClass,
			FeatureClassType classType, FeatureClass parentFeatureClass, long fidParent, InsertFeatureDelegate insertDelegate,
			Autodesk.Map.IM.Collections.Generic.HashSet<long> featuresToProtect, Action action, FeatureList features,
			ArrayList entitiesToDelete, ArrayList EIDs, IErrorMessagesForm errorMessages, ref MapDrawBurst burst)
		{
			foreach (MapInterface.NativeEntity entity in nativeEntities)
			{
				INativeEntityChecker checker = NativeEntityFactory.Create(entity.NativeType);
				if (checker == null || !checker.CheckFeatureClassType(entity, classType, ref errorMessages))
					continue;
				try
				{
					Feature feature = featureClass.CreateFeature();
					feature.Geometry = entity.Geometry;
					if (parentFeatureClass != null && fidParent > -1)
						feature.Attributes[NAME_FID_PARENT].Value = fidParent;
					if (!insertDelegate(ref feature, true))
						continue;
					features.Add(feature);
					if (burst != null)
						burst.RegenerateAfterDisposal = true;
					if (entity.PartOfTB && !featuresToProtect.Contains(entity.FID))
					{
						if (action == Action.EraseExisting)
							entitiesToDelete.Add(entity);
					}
					else if (!entity.PartOfTB)
					{
						EIDs.Add(entity.EID);
					}
				}
				catch (System.Exception e)
				{
					if (!MapCommon.HandleFeatureClassGeneric(_application, e, featureClass, long.MinValue, errorMessages))
						throw;
				}
			}
		}

		/// <summary>
		/// Uses a modeless dialog to search for features that are close to a selected point to
		/// update an selected geoemtric attribute of the digitized feature
		/// </summary>
		/// <param name="feature">digitized feature which should be checked for attribute inheritance</param>
		public override void SearchNeighbourPoints(Feature feature)
		{
			#region ArgumentChecks
			if (feature == null)
				throw new ArgumentNullException("feature");
			#endregion
			if (feature.Geometry is Point)
				SearchNeighbourPoints(feature, feature.Geometry as Point);
			else if (feature.Geometry is LineString)
				SearchNeighbourPoints(feature, feature.Geometry as LineString);
			else
				throw new ArgumentException("The parameter feature is not an instance of Autodesk.Map.IM.Graphic.Point or Autodesk.Map.IM.Graphic.LineString", "feature");
		}

		/// <summary>
		/// Returns features that are spatially related to an external polygon
		/// </summary>
		/// <param name="featureClass">FeatureClass for the spatial select</param>
		public override FeatureList GetGeometricRelatedFeatures(FeatureClass featureClass)
		{
			// These are the default look of the boundary hatch: color index 253, ANSI31 pattern,
			// scale and spacing 20.
			return GetGeometricRelatedFeatures(featureClass, 253, "ANSI31", 20.0, 20.0);
		}
		/// <summary>
		/// Returns all features which are geometrical inside (or crossing the outer boundary) a polygon. An limiting attribute can 
		/// be stored to "limitingAttribute"
		/// </summary>
		/// <param name="featureClass">FeatureClass for the spatial select</param>
		/// <param name="color">Color</param>
		/// <param name="patternName">Pattern name</param>
		/// <param name="patternScale">Pattern scale</param>
		/// <param name="patternSpace">Pattern space</param>
		/// <returns>FeatureList with resulting spatial selection</returns>
		public override FeatureList GetGeometricRelatedFeatures(FeatureClass featureClass, int color, string patternName, double patternScale, double patternSpace)
		{
			#region ArgumentChecks
			if (featureClass == null)
				throw new ArgumentNullException("featureClass");
			#endregion
			CheckMemberValidity(Members.GetPoint);
			FeatureList res = new FeatureList();
			if (!IsConnected(false))
				return res;
			ArrayList boundaryEIDs = new ArrayList();
			try
			{
				// The status starts at a value no prompt returns, so only a real Cancel from the
				// prompt can clear the result.
				MapPromptStatus promptStatus = (MapPromptStatus)Int32.MaxValue;

				Point point = GetPoint(Properties.Resources.SelectPerimeter);
				while (point != null)
				{
					// only concerned of first feature
					FeatureList features = featureClass.GetFeatures(true, point);
					int featureCount = features.Count;
					if (featureCount > 0)
					{
						if (featureCount > 1)
						{
							// Only the first feature under the click is kept, so each click adds
							// at most one area.
							features.RemoveRange(1, featureCount - 1);
						}
						Feature feature = features[0];
						res.Add(feature);
						Polygon aPoly = feature.Geometry as Polygon;
						if (aPoly != null)
						{
							if (IsValid(Members.DrawNativeEntityPolygon))
							{
								boundaryEIDs.AddRange(DrawNativeEntityPolygon(aPoly, color, patternName, patternScale, patternSpace));
							}
							else if (IsValid(Members.HighlightFeatures))
							{
								HighlightFeatures(features, HighlightModes.Flash, false);
							}
						}
					}
					if (ProductInfo.CurrentlyRunning == Product.Web)
					{
						point = GetPoint(Properties.Resources.SelectPerimeterToCompleteWeb);
					}
					else
					{
						point = GetPoint(Properties.Resources.SelectPerimeterToComplete, out promptStatus);
					}
				}
				// Cancelling discards every area picked so far, while ending the selection
				// normally keeps them. The web editor prompt gives no status, so it is never
				// cleared this way.
				if (ProductInfo.CurrentlyRunning != Product.Web && promptStatus == MapPromptStatus.Cancel)
				{
					res = new FeatureList();
				}
				if (res.Count < 1)
				{
					Message(Properties.Resources.PerimeterSelectionCanceledByUser);
				}
			}
			finally
			{
				// The temporary boundary entities are erased even when selection fails, so no
				// hatch remains on the map.
				if (IsValid(Members.EraseNativeEntities))
				{
					EraseNativeEntities((long[])boundaryEIDs.ToArray(typeof(long)));
				}
			}
			return res;
		}
		#endregion
		#endregion
		#endregion
	}
}
