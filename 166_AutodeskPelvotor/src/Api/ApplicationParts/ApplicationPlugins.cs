using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Api.ApplicationParts
{
    /// <summary>
    /// The plugin records of the application: one for each class with a PluginAttribute in the
    /// plugin assemblies added, and those registered at run time. Plugins are created only when a
    /// record is asked to load them.
    /// </summary>
    public sealed class ApplicationPlugins
    {
        private readonly Collection<PluginRecord> m_records = new Collection<PluginRecord>();

        /// <summary>
        /// Raised after a record is added.
        /// </summary>
        public static event EventHandler PluginRecordsChanged;

        internal ApplicationPlugins()
        {
        }

        /// <summary>
        /// The records in the order they were added.
        /// </summary>
        public ReadOnlyCollection<PluginRecord> PluginRecords
        {
            get { return new ReadOnlyCollection<PluginRecord>( m_records ); }
        }

        /// <summary>
        /// The record with the id ("Name.DeveloperId"), or null.
        /// </summary>
        public PluginRecord FindPlugin( string pluginId )
        {
            foreach ( PluginRecord record in m_records )
            {
                if ( record.Id == pluginId )
                {
                    return record;
                }
            }
            return null;
        }

        public bool ContainsPluginWithId( string pluginId )
        {
            return FindPlugin( pluginId ) != null;
        }

        /// <summary>
        /// Adds a record; an id may stand only once.
        /// </summary>
        public void AddRecord( PluginRecord record )
        {
            if ( record == null )
            {
                throw new ArgumentNullException( "record" );
            }
            if ( ContainsPluginWithId( record.Id ) )
            {
                throw new ArgumentException( "A plugin with the id " + record.Id + " is already loaded" );
            }
            m_records.Add( record );

            EventHandler handler = PluginRecordsChanged;
            if ( handler != null )
            {
                handler( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Executes the add-in plugin with the id and returns its error code.
        /// </summary>
        public int ExecuteAddInPlugin( string pluginId, params string[] parameters )
        {
            AddInPluginRecord record = FindPlugin( pluginId ) as AddInPluginRecord;
            if ( record == null )
            {
                throw new ArgumentException( "No add-in plugin with the id " + pluginId );
            }
            return record.Execute( parameters );
        }

        /// <summary>
        /// Adds a record for each class of the assembly that has a PluginAttribute and derives from a
        /// plugin class, with the interface, command and tab attributes on it; reads the strings
        /// files beside the assembly first, so the records find their display names.
        /// </summary>
        public void AddPluginAssembly( string fileName )
        {
            Assembly assembly = Assembly.LoadFrom( fileName );
            string dir = Path.GetDirectoryName( Path.GetFullPath( fileName ) );

            foreach ( string strings_file in Directory.GetFiles( dir, "*strings.xml" ) )
            {
                Application.Resources.AddResourcesFile( strings_file );
            }

            foreach ( Type type in assembly.GetTypes() )
            {
                if ( type.IsAbstract )
                {
                    continue;
                }
                PluginAttribute att = FindAttribute( type, typeof( PluginAttribute ) ) as PluginAttribute;
                if ( att == null )
                {
                    continue;
                }
                PluginRecord record = PluginRecord.CreateFromType( att, dir, type );
                if ( record == null )
                {
                    continue;
                }
                foreach ( object attribute in type.GetCustomAttributes( false ) )
                {
                    record.ProcessCustomAttribute( attribute );
                }
                AddRecord( record );
            }
        }

        /// <summary>
        /// The first attribute of the type (not inherited) of exactly the attribute type, or null.
        /// </summary>
        internal static object FindAttribute( Type type, Type attributeType )
        {
            foreach ( object attribute in type.GetCustomAttributes( false ) )
            {
                if ( attribute.GetType() == attributeType )
                {
                    return attribute;
                }
            }
            return null;
        }
    }
}
