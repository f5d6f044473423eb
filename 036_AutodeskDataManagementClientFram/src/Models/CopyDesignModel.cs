/*
 * Validates a planned copy-design operation against the server and runs the copy actions in
 * parallel. Folder checks gather the target folders of copied and auto-copied definitions, expand
 * each into all of its ancestor paths, look them all up in one server call, and turn missing
 * folders the user may not create, or locked folders, into restrictions. File checks compare
 * planned target paths, source entities and checkout state with the server and report problems as
 * restrictions instead of throwing. Shared state is m_connection, which supplies the services, and
 * m_entityToExistingDefinitions, which maps source entities back to their definitions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
	public sealed partial class CopyDesignModel
	{
		/// <summary>
		/// Auto-copied definitions are included because they are also written into target folders;
		/// the set keeps each folder once, as judged by FolderPathAbsolute equality.
		/// </summary>
		private List<CopyDesignRestriction> PrecheckFoldersPermissions()
		{
			IEnumerable<CopyDesignEntityDefinition> enumerable = CopiedDefinitions.Union(AutoCopiedDefinitions);
			HashSet<FolderPathAbsolute> hashSet = new HashSet<FolderPathAbsolute>();
			foreach (CopyDesignEntityDefinition item in enumerable)
			{
				hashSet.Add(new FolderPathAbsolute(item.FolderPath));
			}
			return FoldersPermissionsCheck(hashSet);
		}

		/// <summary>
		/// Returns an empty list when either model-state property definition is unavailable. Only
		/// explicitly copied file iterations are checked, and a file is flagged only when both
		/// values come back as bools and it has a model state that is not true; null or non-bool
		/// values skip the file.
		/// </summary>
		private List<CopyDesignRestriction> PrecheckModelState()
		{
			List<CopyDesignRestriction> list = new List<CopyDesignRestriction>();
			PropertyDefinition hasModelStateProperty = GetHasModelStateProperty();
			PropertyDefinition isTrueModelStateProperty = GetIsTrueModelStateProperty();
			if (hasModelStateProperty == null || isTrueModelStateProperty == null)
			{
				return list;
			}
			foreach (CopyDesignEntityDefinition copiedDefinition in CopiedDefinitions)
			{
				if (copiedDefinition.Entity is FileIteration file && m_connection.PropertyManager.GetPropertyValue(file, hasModelStateProperty, null) is bool hasModelState && m_connection.PropertyManager.GetPropertyValue(file, isTrueModelStateProperty, null) is bool isTrueModelState && hasModelState && !isTrueModelState)
				{
					CopyDesignRestriction item = new CopyDesignRestriction(copiedDefinition, Resource.CopyDesignModelStateNotUpdate, "");
					list.Add(item);
				}
			}
			return list;
		}

		/// <summary>
		/// Returns an empty list for no paths, so the server is not called.
		/// </summary>
		private List<CopyDesignRestriction> FoldersPermissionsCheck(IEnumerable<FolderPathAbsolute> folderPaths)
		{
			List<CopyDesignRestriction> list = new List<CopyDesignRestriction>();
			if (!folderPaths.Any())
			{
				return list;
			}
			// The sorted path list and the server's folder array are matched by index further
			// down, so the list must not be reordered after the lookup.
			List<string> list2 = GetUniquePaths(folderPaths).ToList();
			list2.Sort();
			Folder[] array = m_connection.WebServiceManager.DocumentService.FindFoldersByPaths(list2.ToArray());
			// A folder Id of -1 marks a path that does not exist yet and would have to be created
			// during the copy.
			if (array.Any((Folder x) => x.Id == -1))
			{
				EntityClass entityClass = m_connection.ConfigurationManager.GetEntityClass("FLDR");
				bool flag = true;
				try
				{
					// The permission checked depends on whether folders support categories; any
					// exception during the check counts as no permission.
					flag = (entityClass.SupportsCategories ? m_connection.WebServiceManager.DocumentServiceExtensions.CheckRolePermissions(new string[1] { "AddFolderWithCategory" }).First() : m_connection.WebServiceManager.DocumentService.CheckRolePermissions(new string[1] { "AddFolder" }).First());
				}
				catch
				{
					flag = false;
				}
				if (!flag)
				{
					// A single restriction is added no matter how many folders are missing.
					list.Add(new CopyDesignRestriction(null, Resource.copyDesignFolderRestrictionMessage, Resource.CopyDesignFolderCreation));
				}
			}
			Dictionary<string, Folder> dictionary = new Dictionary<string, Folder>();
			// Pairs each sorted path with the folder returned at the same index.
			for (int i = 0; i < list2.Capacity; i++)
			{
				dictionary[list2[i]] = array[i];
			}
			IEnumerable<string> folderPathsNames = folderPaths.Select((FolderPathAbsolute x) => x.FullPath);
			// Keeps only the folders actually requested, dropping the ancestor paths that
			// GetUniquePaths added.
			Dictionary<string, Folder> dictionary2 = dictionary.Where((KeyValuePair<string, Folder> x) => folderPathsNames.Contains(x.Key)).ToDictionary((KeyValuePair<string, Folder> x) => x.Key, (KeyValuePair<string, Folder> x) => x.Value);
			// A set, so a locked folder shared by several targets is reported only once.
			HashSet<string> hashSet = new HashSet<string>();
			foreach (KeyValuePair<string, Folder> item in dictionary2)
			{
				if (dictionary[item.Key].Id == -1)
				{
					// For a missing folder only its immediate parent is checked. For
					// "$/Designs/New" the parent is "$/Designs", which is present in the
					// dictionary because every prefix was looked up.
					int num = item.Key.LastIndexOf('/');
					string text = item.Key.Remove(num);
					if (dictionary[text].Locked)
					{
						hashSet.Add(text);
					}
				}
				else if (dictionary[item.Key].Locked)
				{
					hashSet.Add(item.Key);
				}
			}
			foreach (string item2 in hashSet)
			{
				list.Add(new CopyDesignRestriction(null, string.Format(Resource.copyDesignFolderWriteRestrictionMessage, m_connection.UserName, item2), Resource.CopyDesignFolderCreation));
			}
			return list;
		}

		/// <summary>
		/// Builds every prefix of each path. For example "$/Designs/New" yields "$", "$/Designs"
		/// and "$/Designs/New". Empty segments are skipped, so doubled or trailing slashes add no
		/// empty entries.
		/// </summary>
		private HashSet<string> GetUniquePaths(IEnumerable<FolderPathAbsolute> folderPaths)
		{
			HashSet<string> hashSet = new HashSet<string>();
			foreach (FolderPathAbsolute folderPath in folderPaths)
			{
				string text = null;
				string[] array = folderPath.FullPath.Split('/');
				if (!array.Any())
				{
					continue;
				}
				string[] array2 = array;
				foreach (string text2 in array2)
				{
					if (!string.IsNullOrEmpty(text2))
					{
						text = ((text != null) ? (text + "/" + text2) : text2);
						hashSet.Add(text);
					}
				}
			}
			return hashSet;
		}

		/// <summary>
		/// Parallelism is capped at NumberOfParallelThreadsToCopy. A cancellation is swallowed so
		/// the results already in the bag are still merged into result; other exceptions from the
		/// actions propagate.
		/// </summary>
		private void ProcessActionsAndUpdateResult(List<Action> actions, CopyDesignResult result, ConcurrentBag<CopyDesignResult> copydesignResults, CancellationToken cancellationToken)
		{
			ParallelOptions parallelOptions = new ParallelOptions();
			parallelOptions.MaxDegreeOfParallelism = NumberOfParallelThreadsToCopy;
			parallelOptions.CancellationToken = cancellationToken;
			try
			{
				Parallel.Invoke(parallelOptions, actions.ToArray());
			}
			catch (OperationCanceledException)
			{
			}
			// Uploaded entities are merged from every entry, restrictions only from entries whose
			// status is Restrictions.
			foreach (CopyDesignResult copydesignResult in copydesignResults)
			{
				result.AddUploadedEntity(copydesignResult.OriginalDefinitionToUploadedEntity);
				if (copydesignResult.Status == CopyDesignResult.CopyDesignStatus.Restrictions)
				{
					result.AddRestriction(copydesignResult.Restrictions);
				}
			}
		}

		/// <summary>
		/// Looks at the child definition used to calculate the name. It returns true only when that
		/// child has a server numbering scheme with generated fields, and false when its CopyInfo
		/// is null.
		/// </summary>
		private bool IsGeneratedName(CopyDesignEntityDefinition definition)
		{
			if (definition.AutoCopiedInfo.ChildDefUsedToCalculateName.CopyInfo?.NumberingScheme is ServerNumberingScheme serverNumberingScheme)
			{
				return serverNumberingScheme.HasGeneratedFields();
			}
			return false;
		}

		/// <summary>
		/// Resolves the latest file for each entity through its iteration ID; the result holds the
		/// values of the returned map.
		/// </summary>
		private IEnumerable<FileIteration> GetLatestFiles(IEnumerable<IEntity> entities)
		{
			IEnumerable<long> entityIterationIds = entities.Select((IEntity f) => f.EntityIterationId);
			return m_connection.FileManagerInternal.GetLatestFilesByIterationIds(entityIterationIds).Values;
		}

		/// <summary>
		/// Complement of getCopiedDefinitionsWithGeneratedNames: a definition lands in exactly one
		/// of the two.
		/// </summary>
		private IEnumerable<CopyDesignEntityDefinition> getCopiedDefinitionsWithFixedNames()
		{
			return CopiedDefinitions.Where((CopyDesignEntityDefinition d) => !(d.CopyInfo.NumberingScheme is ServerNumberingScheme serverNumberingScheme) || !serverNumberingScheme.HasGeneratedFields());
		}

		private IEnumerable<CopyDesignEntityDefinition> getCopiedDefinitionsWithGeneratedNames()
		{
			return CopiedDefinitions.Where((CopyDesignEntityDefinition d) => d.CopyInfo.NumberingScheme is ServerNumberingScheme serverNumberingScheme && serverNumberingScheme.HasGeneratedFields());
		}

		/// <summary>
		/// The target path is the folder plus a generated name when one is supplied for the
		/// definition, else the CopyInfo name. Server results are positional, so a result whose Id
		/// is not -1 means a file already sits at list2[i] and is blamed on the definition at the
		/// same index.
		/// </summary>
		private IEnumerable<CopyDesignRestriction> validateFilesDontExistOnServer(IEnumerable<CopyDesignEntityDefinition> defs, Dictionary<CopyDesignEntityDefinition, string> defToGeneratedName = null)
		{
			List<CopyDesignRestriction> list = new List<CopyDesignRestriction>();
			List<string> list2 = new List<string>();
			foreach (CopyDesignEntityDefinition def in defs)
			{
				string value = ((defToGeneratedName != null && defToGeneratedName.ContainsKey(def)) ? defToGeneratedName[def] : def.CopyInfo.Name);
				string item = def.FolderPath + "/" + value;
				list2.Add(item);
			}
			if (list2.Any())
			{
				File[] array = m_connection.WebServiceManager.DocumentService.FindLatestFilesByPaths(list2.ToArray());
				for (int i = 0; i < array.Count(); i++)
				{
					if (array[i].Id != -1)
					{
						string description = string.Format(Resource.CopyDesignFileExistsInVaultRestriction, list2[i]);
						CopyDesignRestriction item2 = new CopyDesignRestriction(defs.ElementAt(i), description, "");
						list.Add(item2);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// ensureLatest chooses lookup by master ID (the entity must be the latest) or by exact
		/// iteration ID. Every entity reported must be a key of m_entityToExistingDefinitions,
		/// since it is read with the indexer.
		/// </summary>
		private IEnumerable<CopyDesignRestriction> validateFilesExistOnServer(IEnumerable<IEntity> entities, bool ensureLatest)
		{
			List<CopyDesignRestriction> list = new List<CopyDesignRestriction>();
			List<IEntity> missingEntities;
			List<IEntity> errorAccessingEntities;
			if (ensureLatest)
			{
				ValidateLatestFiles(entities, out missingEntities, out errorAccessingEntities);
			}
			else
			{
				ValidateHistoricalFiles(entities, out missingEntities, out errorAccessingEntities);
			}
			if (missingEntities.Any())
			{
				foreach (IEntity item2 in missingEntities)
				{
					CopyDesignEntityDefinition copyDesignEntityDefinition = m_entityToExistingDefinitions[item2];
					List<CopyDesignReference> copiedListOfReferencesWithChildDefintion = GetCopiedListOfReferencesWithChildDefintion(copyDesignEntityDefinition);
					FileIteration fileIteration = null;
					if (copiedListOfReferencesWithChildDefintion.Any())
					{
						// When a copied reference points at the same master, its original child's
						// name is used in the message instead of the definition name.
						fileIteration = copiedListOfReferencesWithChildDefintion.FirstOrDefault((CopyDesignReference cr) => cr.OriginalChild.Entity.EntityMasterId == copyDesignEntityDefinition.Entity.EntityMasterId).OriginalChild.Entity as FileIteration;
					}
					string description = string.Format(Resource.CopyDesignFileDoesNotExistInVaultRestriction, (fileIteration != null) ? fileIteration.EntityName : copyDesignEntityDefinition.Name);
					CopyDesignRestriction item = new CopyDesignRestriction(copyDesignEntityDefinition, description, copyDesignEntityDefinition.Name);
					list.Add(item);
				}
			}
			if (errorAccessingEntities.Any())
			{
				foreach (IEntity item3 in errorAccessingEntities)
				{
					CopyDesignEntityDefinition copyDesignEntityDefinition2 = m_entityToExistingDefinitions[item3];
					string description2 = string.Format(Resource.CopyDesignFileRetrievalRestriction, copyDesignEntityDefinition2.Name);
					CopyDesignRestriction item = new CopyDesignRestriction(copyDesignEntityDefinition2, description2, copyDesignEntityDefinition2.Name);
					list.Add(item);
				}
			}
			return list;
		}

		/// <summary>
		/// Every entity starts as missing and is removed once the server finds its master. A found
		/// file whose latest iteration differs from the entity's also goes to
		/// errorAccessingEntities. For example, entity iteration 42 with latest 57 is not missing
		/// but is reported.
		/// </summary>
		private void ValidateLatestFiles(IEnumerable<IEntity> entities, out List<IEntity> missingEntities, out List<IEntity> errorAccessingEntities)
		{
			IEnumerable<long> values = entities.Select((IEntity e) => e.EntityMasterId);
			File[] files = m_connection.WebServiceManager.DocumentService.FindLatestFilesByMasterIds(values.ToArray());
			missingEntities = entities.ToList();
			errorAccessingEntities = new List<IEntity>();
			for (int i = 0; i < files.Count(); i++)
			{
				if (files[i].Id != -1)
				{
					IEntity entity = entities.FirstOrDefault((IEntity e) => e.EntityMasterId == files[i].MasterId);
					if (files[i].Id != entity.EntityIterationId)
					{
						errorAccessingEntities.Add(entity);
					}
					missingEntities.Remove(entity);
				}
			}
		}

		/// <summary>
		/// Finds files by exact iteration ID; errorAccessingEntities stays empty here, so only
		/// missing iterations are reported.
		/// </summary>
		private void ValidateHistoricalFiles(IEnumerable<IEntity> entities, out List<IEntity> missingEntities, out List<IEntity> errorAccessingEntities)
		{
			IEnumerable<long> values = entities.Select((IEntity e) => e.EntityIterationId);
			File[] files = m_connection.WebServiceManager.DocumentService.FindFilesByIds(values.ToArray());
			missingEntities = entities.ToList();
			errorAccessingEntities = new List<IEntity>();
			for (int i = 0; i < files.Count(); i++)
			{
				if (files[i].Id != -1)
				{
					missingEntities.RemoveAll((IEntity e) => e.EntityIterationId == files[i].Id);
				}
			}
		}

		/// <summary>
		/// Each checked-out file produces a restriction; it is tied to its definition when the
		/// entity is mapped, otherwise to null.
		/// </summary>
		private IEnumerable<CopyDesignRestriction> validateFileAvailabilityForEditing(IEnumerable<IEntity> entities)
		{
			List<CopyDesignRestriction> list = new List<CopyDesignRestriction>();
			foreach (IEntity entity in entities)
			{
				FileIteration fileIteration = entity as FileIteration;
				if (fileIteration.IsCheckedOut)
				{
					string description = string.Format(Resource.CopyDesignFileAlreadyCheckedOutRestriction, fileIteration.EntityName);
					CopyDesignRestriction item = new CopyDesignRestriction(m_entityToExistingDefinitions.ContainsKey(entity) ? m_entityToExistingDefinitions[entity] : null, description, fileIteration.EntityName);
					list.Add(item);
				}
			}
			return list;
		}

		/// <summary>
		/// Does nothing unless the file is a factory member and associations were given. An
		/// attachment association gets the break-link path as soon as any child reference of the
		/// definition is a factory design.
		/// </summary>
		private void BreakLinksToConfigurationFactory(FileIteration file, CopyDesignEntityDefinition def, ref List<FileAssocParam> fileAssociations)
		{
			if (!CopyDesignUtils.IsFactoryMember((File)file) || fileAssociations == null)
			{
				return;
			}
			foreach (FileAssocParam fileAssociation in fileAssociations)
			{
				if (fileAssociation.Typ != AssociationType.Attachment || def.ChildReferences == null)
				{
					continue;
				}
				File file2 = null;
				foreach (CopyDesignReference childReference in def.ChildReferences)
				{
					file2 = (File)(childReference.Child.Entity as FileIteration);
					if (file2 != null && CopyDesignUtils.IsFactoryDesign(file2))
					{
						fileAssociation.ExpectedVaultPath = CopyDesignUtils.BreakLinkString;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Fetches the server file at MaxCheckedInVersionNumber, the last committed version of a
		/// checked-out file. It returns null when the file is not checked out, the connection or
		/// service is missing, or the server returns nothing.
		/// </summary>
		private FileIteration GetCommittedTipFileIterationForCheckedOutFile(FileIteration file)
		{
			if (file != null && file.IsCheckedOut && m_connection != null && m_connection.WebServiceManager != null)
			{
				File fileByVersion = m_connection.WebServiceManager.DocumentService.GetFileByVersion(file.EntityMasterId, file.MaxCheckedInVersionNumber);
				if (fileByVersion != null)
				{
					return new FileIteration(m_connection, fileByVersion);
				}
			}
			return null;
		}
	}
}
