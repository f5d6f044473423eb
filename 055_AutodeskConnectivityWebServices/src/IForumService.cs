/*
 * Declares calls that check role permissions and read a forum's messages and message groups by
 * long forum id.
 */
using System.Xml.Serialization;


namespace Autodesk.Connectivity.WebServices
{
    public interface IForumService
    {
        bool[] CheckRolePermissions( string[] svcMethods );
        
        MsgGroup[] GetMessageGroupsByForumId(long forumId );

        Msg[] GetMessagesByForumId(long forumId );
    }
}
