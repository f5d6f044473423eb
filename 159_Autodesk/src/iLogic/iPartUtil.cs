/*
 * Generates iPart member files from an iPart factory document and answers questions about
 * factories and custom members. GenerateiPartFile opens the factory if it is not already open,
 * checks it and the row number, and hands off to GenerateiPartFileFromFactory. That method chooses
 * between custom and standard member creation and returns the member, whose document's full file
 * name is then returned. Failures are raised as ArgumentException with localized messages.
 */
using System;
using System.Globalization;
using System.IO;
using Autodesk.iLogic.Common.InventorUtils;
using Autodesk.iLogic.Core.Resources;
using Inventor;
using Microsoft.VisualBasic;

namespace iLogic
{
   public static class iPartUtil
   {
      internal static string GenerateiPartFile(InventorServerObject app, string strFilePath, int rowNum, string callerName, string importantArgument, params object[] customInput)
      {
         // Find the part/iPart factory document.
         Tuple<Document, bool> docInfo = CadDocUtil.FindOpenDocFileOrOpenInvisible(app, strFilePath);
         Document doc = docInfo.Item1;
         // True only when the lookup opened the document itself, which decides whether the finally
         // block releases it.
         bool weOpenedInvisibly = docInfo.Item2;
         try
         {
            if (doc == null)
            {
               // ThrowNotAPartFactoryError always throws, so execution never continues with a null
               // document or factory.
               ThrowNotAPartFactoryError(strFilePath);
            }
            // Get the factory.
            iPartFactory factory = GetiPartFactory(doc);
            if (factory == null)
            {
               ThrowNotAPartFactoryError(strFilePath);
            }

            // Rows are numbered from 1, so valid numbers run from 1 to TableRows.Count.
            if (rowNum < 1 || rowNum > factory.TableRows.Count)
            {
               throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.RowNumberIsOutOfRange, callerName, importantArgument, rowNum));
            }
            // Create member from this row
            return (GenerateiPartFileFromFactory(factory, rowNum, customInput).Parent.Document as Document).FullFileName;
         }
         finally
         {
            // Releases only the reference this call opened, leaving documents that were already
            // open untouched.
            if (weOpenedInvisibly && doc != null)
               doc.ReleaseReference();
         }
      }

      internal static iPartMember GenerateiPartFileFromFactory(iPartFactory oiPartFactory, int rowNum, params object[] customInput)
      {
         // member dir must exist
         string cachedir = oiPartFactory.MemberCacheDir;
         // FileSystem.Dir returns an empty string when the directory does not exist, and that
         // triggers creating it.
         if (string.IsNullOrEmpty(FileSystem.Dir(cachedir, FileAttribute.Directory)))
         {
            FileSystem.MkDir(cachedir);
         }

         // make the parts                               
         iPartMember member = null;
         if (oiPartFactory.CustomFactory)
         {
            // Custom members are written to the cache directory under the row's part name, with
            // the custom inputs converted to strings. TableRows is indexed with the same 1-based
            // row number.
            string candidateFullFilePath = Path.Combine(
                oiPartFactory.MemberCacheDir,
                oiPartFactory.TableRows[rowNum].PartName);

            string[] customValues = StringArrayUtil.ObjectArrayToStringArray(customInput);
            member = oiPartFactory.CreateCustomMember(candidateFullFilePath, rowNum, customValues);
         }
         else
         {
            member = oiPartFactory.CreateMember(rowNum);
         }

         return member;
      }

      /// <summary>
      /// Returns null for any non-part document or for a part that is not a factory; doc must not
      /// be null.
      /// </summary>
      internal static iPartFactory GetiPartFactory(Document doc)
      {
         if (DocumentTypeEnum.kPartDocumentObject != doc.DocumentType)
         {
            return null;
         }

         PartComponentDefinition compDef =
                     ((PartDocument)doc).ComponentDefinition;

         if (compDef.IsiPartFactory == false)
         {
            return null;
         }

         return compDef.iPartFactory;
      }

      /// <summary>
      /// True only for an iPart member occurrence whose part definition reports a custom member.
      /// </summary>
      internal static bool IsCustomiPart(ComponentOccurrence occ)
      {
         if (occ == null)
         {
            return false;
         }

         if (!occ.IsiPartMember)
         {
            return false;
         }

         iPartMember member = null;
         PartComponentDefinition def = occ.Definition as PartComponentDefinition;
         if (def != null)
         {
            member = def.iPartMember;
         }

         if (member != null && member.CustomMember)
         {
            return true;
         }
         return false;
      }

      internal static void ThrowNotAPartFactoryError(string factoryFile)
      {
         throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.FileDoesNotExistOrNotAniPartFactory, factoryFile));
      }

      internal static void ThrowRowNotFound(string caller, object userRowSpec, string componentName)
      {
         throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.iPartRowNotFound, caller, userRowSpec.ToString(), componentName));
      }
   }
}
