/*
 * Catalog of command names: each public constant holds a command's global name and, where tagged,
 * carries a TBCommandAttribute with its flags and fixed GUID. ExtractCommands reads those
 * attributes back through reflection. It returns the TBCommand of each one whose flags equal the
 * requested value. DefaultCommandRegistryPlugIn calls it with CMD_APPLEVEL on load to register
 * functional items, so the attributes, not the constant values, are what the extraction sees.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Define the list of commands that can be used within TopoBase and their GUIDs which have been assigned
    /// </summary>
    public class TBCommands
    {
        #region ApplicationLevel Commands

        #region New in 15.0

        /// <summary>
        /// Each three-argument attribute uses the internal constructor. It rejects a null or empty
        /// name or GUID string and parses the GUID. It sets the local name from the resource entry
        /// named after the global name plus _COMMAND_LOCAL, falling back to the global name when
        /// that entry is absent.
        /// </summary>
        [TBCommandAttribute("MAPPROJECTOPEN", TBCommandFlags.CMD_APPLEVEL, "{95CDB825-1E28-4590-B97B-788BBA8E51FF}")]
        public const string MAPPROJECTOPEN = "MAPPROJECTOPEN";
        
        /// <summary>
        /// The attribute constructor runs when reflection reads the attribute, not at build time,
        /// so a malformed GUID string would fail only then, inside ExtractCommands.
        /// </summary>
        [TBCommandAttribute("TBWSOPENADVANCED", TBCommandFlags.CMD_APPLEVEL, "{5B2109A4-A3EA-448f-9144-2F238112FEAB}")]
        public const string TBWSOPENADVANCED = "TBWSOPENADVANCED";
        
        /// <summary>
        /// The attribute's name literal and the constant's value are separate copies, and
        /// extraction uses only the attribute's. Renaming one without the other makes the extracted
        /// command disagree with the constant.
        /// </summary>
        [TBCommandAttribute("MAPPROJECTCLOSE", TBCommandFlags.CMD_APPLEVEL, "{2E23DFB1-92AE-4CAF-AF40-F5C4A35F4FD3}")]
        public const string MAPPROJECTCLOSE = "MAPPROJECTCLOSE";
        
        /// <summary>
        /// The three-argument form leaves LocalCommandNameKey null and AddCommandToMap false, and
        /// MapCommandFlags keeps its default of UsePickSet with Session.
        /// </summary>
        [TBCommandAttribute("TBADMIN", TBCommandFlags.CMD_APPLEVEL, "{5721CF1E-9336-4535-92F2-621760CB7AEC}")]
        public const string TBADMIN = "TBADMIN";
        
        /// <summary>
        /// The GUID is the command's identity: TBCommand equality and hashing use only it, and the
        /// plug-in passes it first to FunctionalItems.Add, so it must stay fixed and distinct for
        /// each name.
        /// </summary>
        [TBCommandAttribute("TBHELP", TBCommandFlags.CMD_APPLEVEL, "{B633B81F-0C9B-4a1f-86FE-423E04760B45}")]
        public const string TBHELP = "TBHELP";
        
        [TBCommandAttribute("TBAPPOPTIONS", TBCommandFlags.CMD_APPLEVEL, "{E0A9706E-6DAD-4f14-BB99-D5D873192E9E}")]
        public const string TBAPPOPTIONS = "TBAPPOPTIONS";
        
        /// <summary>
        /// Application-level entries like this one are the only ones the plug-in extracts, since it
        /// asks for CMD_APPLEVEL exactly.
        /// </summary>
        [TBCommandAttribute("TBPASSWORDCH", TBCommandFlags.CMD_APPLEVEL, "{DF67E4B7-BF7B-42e5-8B9F-14CA6E0DE928}")]
        public const string TBPASSWORDCH = "TBPASSWORDCH";
        
        /// <summary>
        /// On load, given Select and Insert rights, each entry in this group becomes a functional
        /// item with its GUID, global name and local name.
        /// </summary>
        [TBCommandAttribute("TBCONFIGLICENSESERVER", TBCommandFlags.CMD_APPLEVEL, "{03205D2D-63F5-45e6-9F8C-2001B79A660D}")]
        public const string TBCONFIGLICENSESERVER = "TBCONFIGLICENSESERVER";
        
        [TBCommandAttribute("TBWINCLOSEALL", TBCommandFlags.CMD_APPLEVEL, "{863D8C38-EF23-4061-B29C-22E3EC7A5A5A}")]
        public const string TBWINCLOSEALL = "TBWINCLOSEALL";
        
        [TBCommandAttribute("TBWINDOCKINALL", TBCommandFlags.CMD_APPLEVEL, "{69D17605-03AB-493e-9623-6824606F859D}")]
        public const string TBWINDOCKINALL = "TBWINDOCKINALL";
        
        /// <summary>
        /// The application-level group ends here; the entries below carry CMD_DOCLEVEL and are not
        /// matched by the plug-in's extraction.
        /// </summary>
        [TBCommandAttribute("TBWINDOCKOUTALL", TBCommandFlags.CMD_APPLEVEL, "{53A3DC04-EC02-44a5-AA65-AB0C7CD2DF50}")]
        public const string TBWINDOCKOUTALL = "TBWINDOCKOUTALL";

		#endregion

        #endregion

        #region DocumentLevel Commands

        // IM_TopoPack_Commands

        #region New in 15.0
        //Map Processing DE
        [TBCommandAttribute("TBGENERATEGRAPHIC", TBCommandFlags.CMD_DOCLEVEL, "{1E60C532-6E92-4af5-ADA5-AE25873DC8F3}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBGENERATEGRAPHIC = "TBGENERATEGRAPHIC";
        
        /// <summary>
        /// The named MapCommandFlags argument is applied after the constructor and replaces the
        /// default UsePickSet with Session entirely rather than adding to it.
        /// </summary>
        [TBCommandAttribute("TBGENERATEGRAPHICADVANCED", TBCommandFlags.CMD_DOCLEVEL, "{A82116F6-8FB0-11DD-90EB-DE5C55D89593}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBGENERATEGRAPHICADVANCED = "TBGENERATEGRAPHICADVANCED";
        
        [TBCommandAttribute("TBGENERATEGRAPHICTIMING", TBCommandFlags.CMD_DOCLEVEL, "{67090C2C-443F-478b-AD77-AC547D5C8B23}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBGENERATEGRAPHICTIMING = "TBGENERATEGRAPHICTIMING";
        
        /// <summary>
        /// Without a named argument, as here, the entry keeps UsePickSet with Session.
        /// </summary>
        [TBCommandAttribute("TBFEATUREDEL", TBCommandFlags.CMD_DOCLEVEL, "{BB154296-10B1-4533-BA36-42771C819E30}")]
        public const string TBFEATUREDEL = "TBFEATUREDEL";
        
        /// <summary>
        /// AddCommandToMap stays false for every entry in this class, since none sets it as a named
        /// argument.
        /// </summary>
        [TBCommandAttribute("TBATTRIBUTES", TBCommandFlags.CMD_DOCLEVEL, "{4F438364-755B-48f8-A54B-40BC0E7BAB18}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBATTRIBUTES = "TBATTRIBUTES";
        
        [TBCommandAttribute("TBCREATELABEL", TBCommandFlags.CMD_DOCLEVEL, "{C575DAA7-B4B6-436a-955F-D23CA02CEBAC}")]
        public const string TBCREATELABEL = "TBCREATELABEL";

        /// <summary>
        /// TBDIGITIZE is tagged, while TBDIGITIZEUTILITY at the end has no attribute and so is
        /// never picked up by ExtractCommands.
        /// </summary>
        [TBCommandAttribute("TBDIGITIZE", TBCommandFlags.CMD_DOCLEVEL, "{AF526180-3727-4dde-AA04-62A10F5E03BC}")]
        public const string TBDIGITIZE = "TBDIGITIZE";
        
        [TBCommandAttribute("TBEXECUTE", TBCommandFlags.CMD_DOCLEVEL, "{D63AAE28-5E2A-4175-AD26-1BA3CA6AF096}")]
        public const string TBEXECUTE = "TBEXECUTE";
        
        [TBCommandAttribute("TBGEOMETRYVALIDATE", TBCommandFlags.CMD_DOCLEVEL, "{D3A4A5D2-DD2A-42e6-B8D5-4FEF79AE5BBF}")]
        public const string TBGEOMETRYVALIDATE = "TBGEOMETRYVALIDATE";
        
        [TBCommandAttribute("TBPROFILEMANAGEROPEN", TBCommandFlags.CMD_DOCLEVEL, "{D3E48C63-7D1A-451b-A963-6E4A299F07BE}")]
        public const string TBPROFILEMANAGEROPEN = "TBPROFILEMANAGEROPEN";
        
        /// <summary>
        /// Entries with NoUndoMarker differ from plain entries only in MapCommandFlags; flags, GUID
        /// and naming work the same way.
        /// </summary>
        [TBCommandAttribute("TBDOCOPTIONS", TBCommandFlags.CMD_DOCLEVEL, "{4C3E419F-BEF5-4dac-AC33-FBAD6FF31385}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBDOCOPTIONS = "TBDOCOPTIONS";
        
        [TBCommandAttribute("TBFLYIN", TBCommandFlags.CMD_DOCLEVEL, "{D6B5FA3C-A31C-4fe3-A160-6ED2A25B8DB8}")]
        public const string TBFLYIN = "TBFLYIN";
        
        [TBCommandAttribute("TBJOBMANAGER", TBCommandFlags.CMD_DOCLEVEL, "{FC93669D-DCEF-4357-BE07-B2565E48EC43}")]
        public const string TBJOBMANAGER = "TBJOBMANAGER";
        
        [TBCommandAttribute("TBLINEREPORTOPEN", TBCommandFlags.CMD_DOCLEVEL, "{8B8D4C29-EE47-48d3-88D4-AD2734ADC0B4}")]
        public const string TBLINEREPORTOPEN = "TBLINEREPORTOPEN";
        
        [TBCommandAttribute("TBREPORTOPEN", TBCommandFlags.CMD_DOCLEVEL, "{9A703864-8763-46a2-8D91-1C4689D1A05E}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBREPORTOPEN = "TBREPORTOPEN";
        
        [TBCommandAttribute("TBSPATIALREPORTOPEN", TBCommandFlags.CMD_DOCLEVEL, "{EA380174-6C95-4b6c-A3DB-2DBEA885BDC2}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBSPATIALREPORTOPEN = "TBSPATIALREPORTOPEN";
        
        [TBCommandAttribute("TBCOGOREPORTOPEN", TBCommandFlags.CMD_DOCLEVEL, "{B0792761-09EC-4f94-8055-F1384C34F853}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBCOGOREPORTOPEN = "TBCOGOREPORTOPEN";
        
        [TBCommandAttribute("TBDATACHECK", TBCommandFlags.CMD_DOCLEVEL, "{F70C91C0-D649-44e5-B1D3-7B088A99913E}")]
        public const string TBDATACHECK = "TBDATACHECK";
        
        [TBCommandAttribute("TBPLOT", TBCommandFlags.CMD_DOCLEVEL, "{44E95521-73E9-462c-A1DA-75E3FAAB1EC4}")]
        public const string TBPLOT = "TBPLOT";
        
        [TBCommandAttribute("TBBATCHPLOT", TBCommandFlags.CMD_DOCLEVEL, "{AE03D053-6E6A-4065-A8B1-B3A7CB7017E4}")]
        public const string TBBATCHPLOT = "TBBATCHPLOT";
        
        [TBCommandAttribute("TBPLOTNEW", TBCommandFlags.CMD_DOCLEVEL, "{4CF407C0-992E-11DD-96F4-F2C455D89593}")]
        public const string TBPLOTNEW = "TBPLOTNEW";
        
        [TBCommandAttribute("TBPLOTTEMPLATENEW", TBCommandFlags.CMD_DOCLEVEL, "{3134DD24-992F-11DD-82B7-1CCE55D89593}")]
        public const string TBPLOTTEMPLATENEW = "TBPLOTTEMPLATENEW";
        
        /// <summary>
        /// The lowercase GUID hex parses to the same value as uppercase, since new Guid(string)
        /// ignores case.
        /// </summary>
        [TBCommandAttribute("TBPLOTIMPORT", TBCommandFlags.CMD_DOCLEVEL, "{1d92a3ff-cc1b-4c52-8927-6fa11d6a350c}")]
        public const string TBPLOTIMPORT = "TBPLOTIMPORT";
        
        [TBCommandAttribute("TBPLOTEXPORT", TBCommandFlags.CMD_DOCLEVEL, "{2d4ae058-f949-46c6-9c26-3bb4750a51b9}")]
        public const string TBPLOTEXPORT = "TBPLOTEXPORT";
        
        [TBCommandAttribute("TBCOGO", TBCommandFlags.CMD_DOCLEVEL, "{FAFE9159-A09B-4382-AAAD-1FC07876FF42}")]
        public const string TBCOGO = "TBCOGO";
        
        /// <summary>
        /// TBDMOPEN and TBDMOPENDEFAULT are separate entries with their own GUIDs, so TBCommand
        /// equality keeps them apart.
        /// </summary>
        [TBCommandAttribute("TBDMOPEN", TBCommandFlags.CMD_DOCLEVEL, "{7764BE37-46AA-483f-B1E5-DC10E19B2B99}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBDMOPEN = "TBDMOPEN";
        
        [TBCommandAttribute("TBDMOPENDEFAULT", TBCommandFlags.CMD_DOCLEVEL, "{B8C4F8F6-E97E-40a7-8254-6C9B1F4396BE}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBDMOPENDEFAULT = "TBDMOPENDEFAULT";
        
        [TBCommandAttribute("TBDMCREATE", TBCommandFlags.CMD_DOCLEVEL, "{50BA3E94-6AF8-40C8-AA18-BB7B452CB3DA}")]
        public const string TBDMCREATE = "TBDMCREATE";
        
        [TBCommandAttribute("TBDMEDIT", TBCommandFlags.CMD_DOCLEVEL, "{41CCF023-2E34-4B38-B644-FBE2F7028A61}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBDMEDIT = "TBDMEDIT";
        
        [TBCommandAttribute("TBDMSAVE", TBCommandFlags.CMD_DOCLEVEL, "{54B66C72-8742-4859-A57E-E797544CB042}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBDMSAVE = "TBDMSAVE";
        
        [TBCommandAttribute("TBDMSAVEAS", TBCommandFlags.CMD_DOCLEVEL, "{44C8AA9E-CD58-4344-BFE1-0F1F91F93344}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBDMSAVEAS = "TBDMSAVEAS";
        
        [TBCommandAttribute("TBDMPROPERTIES", TBCommandFlags.CMD_DOCLEVEL, "{F10C5D47-091D-4cea-A4CA-9FA590BCD587}")]
        public const string TBDMPROPERTIES = "TBDMPROPERTIES";

        [TBCommandAttribute("TBDMMAPPING", TBCommandFlags.CMD_DOCLEVEL, "{D6D91842-7C28-418b-A4DD-20FA582924FC}")]
        public const string TBDMMAPPING = "TBDMMAPPING";
        
        [TBCommandAttribute("TBSURVEY", TBCommandFlags.CMD_DOCLEVEL, "{1B544378-C897-492a-BE6D-C367E94E1FA1}")]
        public const string TBSURVEY = "TBSURVEY";
        
        [TBCommandAttribute("TBTEMPLATEEXPORT", TBCommandFlags.CMD_DOCLEVEL, "{72868634-FD04-452b-8F95-D5148D7282E0}", MapCommandFlags = MapCommandFlags.NoUndoMarker)]
        public const string TBTEMPLATEEXPORT = "TBTEMPLATEEXPORT";
        
        /// <summary>
        /// Import and export pairs like this are separate commands, each with its own GUID and
        /// MapCommandFlags; TBTEMPLATEEXPORT carries NoUndoMarker, while this one keeps the
        /// default.
        /// </summary>
        [TBCommandAttribute("TBTEMPLATEIMPORT", TBCommandFlags.CMD_DOCLEVEL, "{549D1D48-9219-4673-BE07-B865641794F5}")]
        public const string TBTEMPLATEIMPORT = "TBTEMPLATEIMPORT";
        
        // IM_WorldWind_Interface_Commands
        [TBCommandAttribute("TBWWIMPORT", TBCommandFlags.CMD_DOCLEVEL, "{1FF24CCE-4178-42b3-8216-1C7D10D9C75F}")]
        public const string TBWWIMPORT = "TBWWIMPORT";
        
        [TBCommandAttribute("TBWWEXPORT", TBCommandFlags.CMD_DOCLEVEL, "{BA84D0F6-1203-4441-8350-AFAB4C5EE919}")]
        public const string TBWWEXPORT = "TBWWEXPORT";

        // TopoPackInterLIS2.0
        [TBCommandAttribute("TBIMPORTINTERLISDATA", TBCommandFlags.CMD_DOCLEVEL, "{3A1F301E-5EFB-4d71-A4ED-AC29104E76E5}")]
        public const string TBIMPORTINTERLISDATA = "TBIMPORTINTERLISDATA";
        
        [TBCommandAttribute("TBCOMPLETEIMPORTINTERLISDATA", TBCommandFlags.CMD_DOCLEVEL, "{586D0DE0-FA02-4fd8-AC87-7B474BB0EB47}")]
        public const string TBCOMPLETEIMPORTINTERLISDATA = "TBCOMPLETEIMPORTINTERLISDATA";
        
        [TBCommandAttribute("TBEXPORTINTERLISDATA", TBCommandFlags.CMD_DOCLEVEL, "{ccb334cf-963a-4a9c-89a0-16ebea6dac6c}")]
        public const string TBEXPORTINTERLISDATA = "TBEXPORTINTERLISDATA";

        // IM_COORDINATE_IO_interface_Commands
        [TBCommandAttribute("TBCOORDINATEIMPORT", TBCommandFlags.CMD_DOCLEVEL, "{841C2245-9F25-4227-BE8C-6427AB7A666E}")]
        public const string TBCOORDINATEIMPORT = "TBCOORDINATEIMPORT";
        
        [TBCommandAttribute("TBCOORDINATEEXPORT", TBCommandFlags.CMD_DOCLEVEL, "{8F72D0AD-01C9-4105-B466-8133DD4CFB65}")]
        public const string TBCOORDINATEEXPORT = "TBCOORDINATEEXPORT";
        
        //NIS Export and conversion
        [TBCommandAttribute("TBNASIMPORT", TBCommandFlags.CMD_DOCLEVEL, "{5A4C6A20-038B-4aac-8AFE-693067375F89}")]
        public const string TBNASIMPORT = "TBNASIMPORT";

        /// <summary>
        /// Plain constant with no attribute: it works as a command name string, but ExtractCommands
        /// ignores it, and it has no GUID or flags.
        /// </summary>
        public const string TBDIGITIZEUTILITY = "TBDIGITIZEUTILITY";
        #endregion
        #endregion

		#region Auto extract commands from TBCommands members

		/// <summary>
		/// Extract all commands/members with matching flags and return a list of TBCommands.
		/// </summary>
		/// <param name="requiredFlags"></param>
		/// <returns></returns>
		internal static List<TBCommand> ExtractCommands(TBCommandFlags requiredFlags)
		{
			// The results follow the order GetFields returns, and reflection does not guarantee
			// that this matches declaration order.
			var tbCommands = new List<TBCommand>();
			Type tbCommandsType = typeof(TBCommands);
			// GetFields with no arguments returns the public fields, static ones included, so
			// these public constants are visited and any non-public field would be skipped.
			FieldInfo[] fieldInfoArray = tbCommandsType.GetFields();

			foreach (FieldInfo fieldInfo in fieldInfoArray)
			{
				// Reading attributes constructs fresh TBCommandAttribute instances, so each call
				// reruns the resource lookup and builds new TBCommand objects instead of reusing
				// earlier ones.
				object[] attributeArray = fieldInfo.GetCustomAttributes(typeof(TBCommandAttribute), false);

				if (attributeArray.Length > 0)
				{
					// AllowMultiple is false on the attribute, so the first element is the only
					// one.
					var tbCommandAttribute = (TBCommandAttribute)attributeArray[0];

					// The comparison is plain equality rather than a bit test, so if flag values
					// are combined, a request matches only that identical combination.
					if (tbCommandAttribute.Flags == requiredFlags)
					{
						tbCommands.Add(tbCommandAttribute.TBCommand);
					}
				}
			}

			// When nothing matches, an empty list comes back, not null.
			return tbCommands;
		}

		#endregion
    }
}
