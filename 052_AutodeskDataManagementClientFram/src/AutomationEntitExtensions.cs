/*
 * Extension methods on RecordHelper that save a Vault entity into a record as named inputs and
 * rebuild it later against a live Connection. AddEntity always writes the entity's class id under
 * EntityType, then stores a folder by its full path, a file iteration by its path plus version
 * number, and any other entity by its persistable id. RetrieveEntity reads EntityType back to
 * choose the matching Retrieve method, so each Add method must write exactly the keys its Retrieve
 * partner reads.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Internal.Automation;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using System;
using System.Linq;
using Folder = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder;

static class AutomationEntitExtensions
{
    /// <summary>
    /// Joins the parent folder path and the file name into one stored path.
    /// </summary>
    const string VAULT_PATH_SEPERATOR = "/";

    const string ENTITY_TYPE = "EntityType";

    const string PERSISTENT_ID = "PersistentId";

    const string FULL_PATH_NAME = "FullPathName";

    const string VERSION = "Version";

    public static void AddEntity(this RecordHelper record, Connection conn, IEntity entity)
    {
        record.AddInput(ENTITY_TYPE, entity.EntityClass.Id);

        if (entity is Folder folder)
        {
            record.AddFolder(folder);
            return;
        }

        if (entity is FileIteration file)
        {
            record.AddFileIteration(conn, file);
            return;
        }

        record.AddEntityDefault(conn, entity);
    }

    public static IEntity RetrieveEntity(this RecordHelper record, Connection conn)
    {
        // Only "FLDR" and "FILE" get path-based rebuilding; any other stored class id is read back
        // through the persistable id that AddEntityDefault wrote.
        switch (record.RetrieveString(ENTITY_TYPE))
        {
            case "FLDR":
                return record.RetrieveFolder(conn);
            case "FILE":
                return record.RetrieveFileIteration(conn);
            default:
                return record.RetrieveEntityDefault(conn);
        }        
    }

    public static void AddFolder(this RecordHelper record, Folder folder)
    {
        record.AddInput(FULL_PATH_NAME, folder.FullName);
    }

    public static IEntity RetrieveFolder(this RecordHelper record, Connection conn)
    {
        string path = record.RetrieveString(FULL_PATH_NAME);

        // One path is looked up, so the first result is the folder for that path.
        return new Folder(conn, conn.WebServiceManager.DocumentService.FindFoldersByPaths(new[] { path })[0]);
    }

    public static void AddFileIteration(this RecordHelper record, Connection conn, FileIteration file)
    {
        // The stored path is built from the first folder the server returns for this file's
        // master.
        string folderPath = conn.WebServiceManager.DocumentService.GetFoldersByFileMasterId(file.EntityMasterId)[0].FullName;

        record.AddInput(FULL_PATH_NAME, folderPath + VAULT_PATH_SEPERATOR + file.EntityName);

        record.AddInput(VERSION, file.VersionNumber);
    }

    public static IEntity RetrieveFileIteration(this RecordHelper record, Connection conn)
    {
        string path = record.RetrieveString(FULL_PATH_NAME);

        int version = record.RetrieveInt(VERSION);        

        // The path gives the latest file only to learn its master id; for example, a stored
        // version 3 then fetches version 3 of that master, not the latest.
        var file = conn.WebServiceManager.DocumentService.FindLatestFilesByPaths(new[] { path })[0];

        return new FileIteration(conn, conn.WebServiceManager.DocumentService.GetFileByVersion(file.MasterId, version));
    }

    public static void AddEntityDefault(this RecordHelper record, Connection conn, IEntity entity)
    {
        record.AddInput(PERSISTENT_ID, conn.PersistableIdManager.GetPersistableIds(new[] { entity }, false));
    }

    public static IEntity RetrieveEntityDefault(this RecordHelper record, Connection conn)
    {
        string[] persId = new[] { record.RetrieveString(PERSISTENT_ID) };
        // One id goes in, so the first resolved value is the entity.
        return conn.PersistableIdManager.ResolvePersistableIds(persId).Values.First();
    }
}
