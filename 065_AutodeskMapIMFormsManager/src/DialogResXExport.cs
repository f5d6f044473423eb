/*
 * Writes one Windows Forms .resx file for each row of tb_gn_dialog, laying out the dialog as a
 * form with one MainTabControl, numbered TabPage entries and, on each page, the visible controls
 * stored for that tab. Run reads the dialogs in name order. For each one it writes a fixed schema
 * and header, then form properties, then the tab control. It then loops from tab 0 up to the
 * highest tabid found in tb_gn_control and writes each page's entries followed by that page's
 * controls. Two RecordReaders share the inherited Connection: one stays open on the dialog list,
 * while the other is reopened and closed once per tab page. The ConnectionTools built in the
 * constructor answers the per-dialog max(tabid) query, and OutputDirectory is pasted in front of
 * every file name exactly as given.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.IO;
using System.Security;
using Autodesk.Map.IM.Batch;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;

namespace Autodesk.Map.IM.Forms.Manager
{
    /// <summary>
    /// Batch client whose only work is Run. The connection passed to the constructor reaches Run
    /// through the inherited Connection property, for the record readers, and through
    /// ConnectionTools, for scalar queries.
    /// </summary>
    public class DialogResXExport : Client
    {
        /// <summary>
        /// Prefix joined to each file name by plain string concatenation, with no separator added.
        /// For example, "C:\out\" plus dialog "Pipe" gives "C:\out\Pipe.resx", while "C:\out" gives
        /// "C:\outPipe.resx", so a directory value needs its trailing separator.
        /// </summary>
        private string mOutputDirectory;
        /// <summary>
        /// Built over the same TBConnection as the base Client. Run uses it for the single-value
        /// max(tabid) lookup on each dialog, while row-by-row reads go through RecordReader.
        /// </summary>
        private ConnectionTools mConnectionTools;

        /// <summary>
        /// Not validated when set. Run reads it again for every dialog when it builds that dialog's
        /// file path.
        /// </summary>
        public string OutputDirectory
        {
            get { return mOutputDirectory; }
            set { mOutputDirectory = value; }
        }

        /// <summary>
        /// Hands the connection to Client so that this.Connection in Run points at the same
        /// database the ConnectionTools helper queries. The output prefix starts out empty.
        /// </summary>
        public DialogResXExport(TBConnection tbConnection) : base(tbConnection)
        {
            mOutputDirectory = "";
            mConnectionTools = new ConnectionTools(tbConnection);
        }

        /// <summary>
        /// Run reaches the helper through this property rather than through the field, so both give
        /// the same instance.
        /// </summary>
        public ConnectionTools ConnectionTools => mConnectionTools;

        /// <summary>
        /// Makes one .resx per dialog row in a fixed order: XML header and schema, resheaders, form
        /// ($this) entries, MainTabControl, then for each tab id a TabPage block followed by that
        /// page's controls, and finally the closing root tag. The order matters only because the
        /// file is written as a stream of text lines. StreamWriter(path) creates or truncates the
        /// file, so running the export again replaces earlier output with the same dialog name.
        /// </summary>
        public override void Run()
        {
            // Outer reader over the dialog rows. It stays open for the whole export and is closed
            // only after the last dialog.
            var DialogList = new RecordReader(this.Connection);
            // Inner reader, reused for every tab page of every dialog. It is closed at the end of
            // each page so the next Open starts a fresh query.
            var ControlList = new RecordReader(this.Connection);
            // These four instances exist only so their runtime types can supply
            // AssemblyQualifiedName strings. Those strings become the ">>Name.Type" values written
            // for controls, so whoever reads the resx can resolve the ResX wrapper types from
            // whatever assembly holds them.
            var TBTextBox = new ResX.TextBox();
            var TBReference = new ResX.Reference();
            var TBUnknown = new ResX.Unknown();
            var TBlabel = new ResX.Label();
            // Assigned by the switch for every control before that control's entries are written,
            // so a value from an earlier control never leaks into the next one.
            string ControlTypeName = null;
            // This one name serves both text boxes and combo boxes in the switch below.
            var TypeName = TBTextBox.GetType().AssemblyQualifiedName;
            var TypeNameReference = TBReference.GetType().AssemblyQualifiedName;
            var TypeNameUnknown = TBUnknown.GetType().AssemblyQualifiedName;
            var TypeNameLabel = TBlabel.GetType().AssemblyQualifiedName;
            // Holds the current control's name after '$' has been rewritten. It is set fresh for
            // each control row.
            string ControlName = null;
            // Every dialog row is exported, in the database's ordering of dialogname, with no
            // filter applied.
            DialogList.Open("select * from tb_gn_dialog order by dialogname");
            // Read returns true while rows remain, so the body runs once per dialog. An empty
            // dialog table produces no files.
            while (DialogList.Read() == true)
            {
                // The progress line is printed before the file is opened, so if opening or writing
                // fails, the last console line names the dialog being exported.
                Console.WriteLine("Export Dialog " + DialogList.StrValue("DialogName"));
                // The file name uses the raw DialogName, while the XML values below use escaped
                // copies. StreamWriter(string) writes UTF-8 without a byte order mark by default,
                // which matches the encoding declared on the next line.
                var writer = new StreamWriter(this.OutputDirectory + DialogList.StrValue("DialogName") + ".resx");
                // The declared utf-8 encoding agrees with the writer's default encoding, so
                // non-ASCII captions are stored as the declaration says.
                writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                writer.WriteLine("<root>");
                // Standard inline ResX schema describing the "data" element (value, comment, name,
                // type, mimetype) and the "resheader" element. It is emitted verbatim, and every
                // entry written later follows these two element shapes.
                writer.WriteLine(" <xsd:schema id=\"root\" xmlns=\"\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:msdata=\"urn:schemas-microsoft-com:xml-msdata\">");
                writer.WriteLine("   <xsd:element name=\"root\" msdata:IsDataSet=\"true\">");
                writer.WriteLine("     <xsd:complexType>");
                writer.WriteLine("       <xsd:choice maxOccurs=\"unbounded\">");
                writer.WriteLine("         <xsd:element name=\"data\">");
                writer.WriteLine("           <xsd:complexType>");
                writer.WriteLine("             <xsd:sequence>");
                writer.WriteLine("               <xsd:element name=\"value\" type=\"xsd:string\" minOccurs=\"0\" msdata:Ordinal=\"1\" />");
                writer.WriteLine("               <xsd:element name=\"comment\" type=\"xsd:string\" minOccurs=\"0\" msdata:Ordinal=\"2\" />");
                writer.WriteLine("             </xsd:sequence>");
                writer.WriteLine("             <xsd:attribute name=\"name\" type=\"xsd:string\" msdata:Ordinal=\"1\" />");
                writer.WriteLine("             <xsd:attribute name=\"type\" type=\"xsd:string\" msdata:Ordinal=\"3\" />");
                writer.WriteLine("             <xsd:attribute name=\"mimetype\" type=\"xsd:string\" msdata:Ordinal=\"4\" />");
                writer.WriteLine("           </xsd:complexType>");
                writer.WriteLine("         </xsd:element>");
                writer.WriteLine("         <xsd:element name=\"resheader\">");
                writer.WriteLine("           <xsd:complexType>");
                writer.WriteLine("             <xsd:sequence>");
                writer.WriteLine("               <xsd:element name=\"value\" type=\"xsd:string\" minOccurs=\"0\" msdata:Ordinal=\"1\" />");
                writer.WriteLine("             </xsd:sequence>");
                writer.WriteLine("             <xsd:attribute name=\"name\" type=\"xsd:string\" use=\"required\" />");
                writer.WriteLine("           </xsd:complexType>");
                writer.WriteLine("         </xsd:element>");
                writer.WriteLine("       </xsd:choice>");
                writer.WriteLine("     </xsd:complexType>");
                writer.WriteLine("   </xsd:element>");
                writer.WriteLine(" </xsd:schema>");
                // The four resheaders give the mime type, the format version and the reader and
                // writer type names. ResX readers check these before reading any data entries, so
                // they must come before the first data element's use.
                writer.WriteLine(" <resheader name=\"resmimetype\">");
                writer.WriteLine("   <value>text/microsoft-resx</value>");
                writer.WriteLine(" </resheader>");
                writer.WriteLine(" <resheader name=\"version\">");
                writer.WriteLine("   <value>1.3</value>");
                writer.WriteLine(" </resheader>");
                writer.WriteLine(" <resheader name=\"reader\">");
                // The reader and writer type strings, including their assembly versions and public
                // key tokens, are written as fixed literals and do not depend on the running
                // framework.
                writer.WriteLine("   <value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value>");
                writer.WriteLine(" </resheader>");
                writer.WriteLine(" <resheader name=\"writer\">");
                writer.WriteLine("   <value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value>");
                writer.WriteLine(" </resheader>");
                // From here to the Text entry come the form's ($this) designer and layout
                // properties. All of them are constants except Name, ClientSize and Text, which
                // are filled from the current dialog row.
                writer.WriteLine(" <data name=\"$this.Locked\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>False</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.Language\" type=\"System.Globalization.CultureInfo, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>(Default)</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.TrayLargeIcon\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>False</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.Localizable\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>True</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.GridSize\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                writer.WriteLine("   <value>8, 8</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.DrawGrid\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>False</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.TrayHeight\" type=\"System.Int32, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>80</value>");
                writer.WriteLine(" </data>");
                // A data entry without a type attribute is read back as a plain string.
                writer.WriteLine(" <data name=\"$this.Name\">");
                // SecurityElement.Escape turns &, <, >, " and ' into XML entities, so a dialog
                // named "A&B" is stored as "A&amp;B" and reads back as "A&B".
                writer.WriteLine("   <value>" + SecurityElement.Escape(DialogList.StrValue("DialogName")) + "</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.SnapToGrid\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>True</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.DefaultModifiers\" type=\"System.CodeDom.MemberAttributes, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>Assembly</value>");
                writer.WriteLine(" </data>");
                // ResXNullRef with an empty value records a null property value rather than an
                // empty string. The same pattern is used below for the Font, Icon, BackgroundImage
                // and accessibility entries.
                writer.WriteLine(" <data name=\"$this.AccessibleDescription\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value />");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.AccessibleName\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value />");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.AutoScaleBaseSize\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                writer.WriteLine("   <value>6, 15</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.AutoScroll\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>False</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.AutoScrollMargin\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                writer.WriteLine("   <value>0, 0</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.AutoScrollMinSize\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                writer.WriteLine("   <value>0, 0</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.BackgroundImage\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value />");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.ClientSize\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                // ClientSize comes from DEFAULTWIDTH and DEFAULTHEIGHT in "width, height" form.
                // For example, 400 and 300 give "400, 300", the text form a System.Drawing.Size
                // converter parses.
                writer.WriteLine("   <value>" + Conversions.ToString(DialogList.LngValue("DEFAULTWIDTH")) + ", " + Conversions.ToString(DialogList.LngValue("DEFAULTHEIGHT")) + "</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.Enabled\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>True</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.Font\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value />");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.Icon\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value />");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.ImeMode\" type=\"System.Windows.Forms.ImeMode, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>Inherit</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.Location\" type=\"System.Drawing.Point, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                writer.WriteLine("   <value>0, 0</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.MaximumSize\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                writer.WriteLine("   <value>0, 0</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.MinimumSize\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                writer.WriteLine("   <value>0, 0</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.RightToLeft\" type=\"System.Windows.Forms.RightToLeft, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>Inherit</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"$this.StartPosition\" type=\"System.Windows.Forms.FormStartPosition, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>WindowsDefaultLocation</value>");
                writer.WriteLine(" </data>");
                // The form caption comes from the dialog's Caption column, escaped like the name.
                writer.WriteLine(" <data name=\"$this.Text\">");
                writer.WriteLine("   <value>" + SecurityElement.Escape(DialogList.StrValue("Caption")) + "</value>");
                writer.WriteLine(" </data>");
                // "&gt;&gt;" is the escaped ">>" prefix. It marks designer metadata entries (Name,
                // Type, Parent, ZOrder) and keeps them apart from the property entries of the same
                // object.
                writer.WriteLine(" <data name=\"&gt;&gt;$this.Name\">");
                // Repeats the escaped dialog name as the form's object name. The type entry that
                // follows fixes the form's class as System.Windows.Forms.Form.
                writer.WriteLine("   <value>" + SecurityElement.Escape(DialogList.StrValue("DialogName")) + "</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"&gt;&gt;$this.Type\">");
                writer.WriteLine("   <value>System.Windows.Forms.Form, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value>");
                writer.WriteLine(" </data>");
                // Every dialog gets exactly one MainTabControl, with the same fixed property
                // values whatever the dialog's size. Its Dock value of Fill lets it follow the
                // form's client area when the form is laid out, rather than the 292 by 268 Size
                // written below.
                writer.WriteLine(" <data name=\"MainTabControl.SnapToGrid\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>True</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.Locked\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>False</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.DrawGrid\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>True</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.Modifiers\" type=\"System.CodeDom.MemberAttributes, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>Assembly</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.DefaultModifiers\" type=\"System.CodeDom.MemberAttributes, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>Assembly</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.GridSize\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                writer.WriteLine("   <value>8, 8</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.AccessibleDescription\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value />");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.AccessibleName\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value />");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.Alignment\" type=\"System.Windows.Forms.TabAlignment, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>Top</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.Anchor\" type=\"System.Windows.Forms.AnchorStyles, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>Top, Left</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.Appearance\" type=\"System.Windows.Forms.TabAppearance, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>Normal</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.BackgroundImage\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value />");
                writer.WriteLine(" </data>");
                // Fill docking is what ties the tab control to the ClientSize written from the
                // dialog row.
                writer.WriteLine(" <data name=\"MainTabControl.Dock\" type=\"System.Windows.Forms.DockStyle, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>Fill</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.Enabled\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>True</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.Font\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value />");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.ImeMode\" type=\"System.Windows.Forms.ImeMode, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>Inherit</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.ItemSize\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                writer.WriteLine("   <value>77, 21</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.Location\" type=\"System.Drawing.Point, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                writer.WriteLine("   <value>0, 0</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.Padding\" type=\"System.Drawing.Point, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                writer.WriteLine("   <value>6, 3</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.RightToLeft\" type=\"System.Windows.Forms.RightToLeft, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>Inherit</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.ShowToolTips\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>False</value>");
                writer.WriteLine(" </data>");
                // Fixed design size, written the same for every dialog.
                writer.WriteLine(" <data name=\"MainTabControl.Size\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                writer.WriteLine("   <value>292, 268</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.TabIndex\" type=\"System.Int32, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>0</value>");
                writer.WriteLine(" </data>");
                // No type attribute and an empty value, so the tab control's text reads back as an
                // empty string, not a null.
                writer.WriteLine(" <data name=\"MainTabControl.Text\">");
                writer.WriteLine("   <value />");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"MainTabControl.Visible\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                writer.WriteLine("   <value>True</value>");
                writer.WriteLine(" </data>");
                // The tab control's metadata makes the form ($this) its parent, with ZOrder 0
                // among the form's children.
                writer.WriteLine(" <data name=\"&gt;&gt;MainTabControl.Name\">");
                writer.WriteLine("   <value>MainTabControl</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"&gt;&gt;MainTabControl.Type\">");
                writer.WriteLine("   <value>System.Windows.Forms.TabControl, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"&gt;&gt;MainTabControl.Parent\">");
                writer.WriteLine("   <value>$this</value>");
                writer.WriteLine(" </data>");
                writer.WriteLine(" <data name=\"&gt;&gt;MainTabControl.ZOrder\">");
                writer.WriteLine("   <value>0</value>");
                writer.WriteLine(" </data>");
                // ZOrder counter for controls. It is set to 0 once per dialog and never reset per
                // tab page, so numbering runs on across pages. For example, three controls on
                // TabPage0 get 0, 1 and 2, and the first control on TabPage1 then gets 3.
                var Counter = 0;
                // Highest tabid among all of this dialog's controls. Unlike the per-page control
                // query, this query has no BASEVISIBILITY filter, so a tab used only by hidden
                // controls still produces a TabPage with no controls under it. The dialog ID is
                // converted to text and concatenated into the SQL.
                var MaxTabID = ConnectionTools.LngValue("select max(tabid) from TB_GN_CONTROL where dialog_id=" + Conversions.ToString(DialogList.LngValue("ID")));
                // Splits the tab captions on ';', in page order. For example, "General;Details"
                // gives ["General", "Details"], which the Text logic below indexes from tab 1
                // onward.
                var TabPageList = Strings.Split(DialogList.StrValue("REGISTERNAMES"), ";");
                // Inclusive upper bound: with MaxTabID 2, pages 0, 1 and 2 are written, so three
                // pages. A tab id with no controls between 0 and the maximum still gets its own
                // page.
                for (var TabID = 0;TabID <= MaxTabID;TabID++)
                {
                    // Page keys are built as "TabPage" plus the number, for example
                    // "TabPage1.SnapToGrid". Each page receives the same constant property set,
                    // except TabIndex, Text and ZOrder.
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".SnapToGrid\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>True</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".DrawGrid\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>True</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".DefaultModifiers\" type=\"System.CodeDom.MemberAttributes, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>Assembly</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".Modifiers\" type=\"System.CodeDom.MemberAttributes, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>Assembly</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".Locked\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>False</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".GridSize\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                    writer.WriteLine("   <value>8, 8</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".AccessibleDescription\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value />");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".AccessibleName\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value />");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".Anchor\" type=\"System.Windows.Forms.AnchorStyles, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>Top, Left</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".AutoScroll\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>False</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".AutoScrollMargin\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                    writer.WriteLine("   <value>0, 0</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".AutoScrollMinSize\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                    writer.WriteLine("   <value>0, 0</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".BackgroundImage\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value />");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".Dock\" type=\"System.Windows.Forms.DockStyle, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>None</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".Enabled\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>True</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".Font\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value/>");
                    writer.WriteLine(" </data>");
                    // An ImageIndex of -1 means the tab shows no image from an image list.
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".ImageIndex\" type=\"System.Int32, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>-1</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".ImeMode\" type=\"System.Windows.Forms.ImeMode, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>Inherit</value>");
                    writer.WriteLine(" </data>");
                    // Fixed position and size inside the tab control, the same for every page of
                    // every dialog.
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".Location\" type=\"System.Drawing.Point, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                    writer.WriteLine("   <value>4, 25</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".RightToLeft\" type=\"System.Windows.Forms.RightToLeft, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>Inherit</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".Size\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                    writer.WriteLine("   <value>284, 239</value>");
                    writer.WriteLine(" </data>");
                    // TabIndex equals TabID, so the pages keep the numeric order of their tab ids.
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".TabIndex\" type=\"System.Int32, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>" + Conversions.ToString(TabID) + "</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".Text\">");
                    // The caption is chosen from three cases. If MaxTabID is 0, the single page
                    // takes the first register name. Otherwise page 0 is "All" and page n takes
                    // register name n-1, or an empty string when the list is too short. For
                    // example, with "General;Details" and MaxTabID 3, the pages are All, General,
                    // Details, and an empty caption for TabPage3, because index 2 is not below the
                    // length 2.
                    if (MaxTabID == 0)
                        writer.WriteLine("   <value>" + SecurityElement.Escape(TabPageList[0]) + "</value>");
                    else if (TabID == 0)
                        writer.WriteLine("   <value>All</value>");
                    else
                        writer.WriteLine("   <value>" + (TabID - 1 < TabPageList.Length ? SecurityElement.Escape(TabPageList[TabID - 1]) : "") + "</value>");
                    writer.WriteLine(" </data>");
                    // The tooltip is an empty string for every page.
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".ToolTipText\">");
                    writer.WriteLine("   <value />");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"TabPage" + Conversions.ToString(TabID) + ".Visible\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                    writer.WriteLine("   <value>True</value>");
                    writer.WriteLine(" </data>");
                    // Page metadata ties each TabPage to MainTabControl as its parent, so pages
                    // appear inside the tab control rather than directly on the form.
                    writer.WriteLine(" <data name=\"&gt;&gt;TabPage" + Conversions.ToString(TabID) + ".Name\">");
                    writer.WriteLine("   <value>TabPage" + Conversions.ToString(TabID) + "</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"&gt;&gt;TabPage" + Conversions.ToString(TabID) + ".Type\">");
                    writer.WriteLine("   <value>System.Windows.Forms.TabPage, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value>");
                    writer.WriteLine(" </data>");
                    writer.WriteLine(" <data name=\"&gt;&gt;TabPage" + Conversions.ToString(TabID) + ".Parent\">");
                    writer.WriteLine("   <value>MainTabControl</value>");
                    writer.WriteLine(" </data>");
                    // A page's ZOrder is TabID + 1, so TabPage0 gets 1 and TabPage2 gets 3.
                    writer.WriteLine(" <data name=\"&gt;&gt;TabPage" + Conversions.ToString(TabID) + ".ZOrder\">");
                    writer.WriteLine("   <value>" + Conversions.ToString(TabID + 1) + "</value>");
                    writer.WriteLine(" </data>");
                    // Selects only this dialog's controls on the current tab that have
                    // BASEVISIBILITY=1. Both ids are concatenated into the SQL as numbers. With no
                    // ORDER BY, control ZOrder values follow whatever row order the database
                    // returns.
                    ControlList.Open("select * from tb_gn_control where dialog_id=" + Conversions.ToString(DialogList.LngValue("id")) + " and tabid=" + Conversions.ToString(TabID) + " and BASEVISIBILITY=1");
                    // One block of entries is written per matching control row. A page with no
                    // matches gets only its own TabPage entries.
                    while (ControlList.Read() == true)
                    {
                        ControlName = ControlList.StrValue("name");
                        // '$' becomes '_', so "Pipe$Dia" is written as "Pipe_Dia". This rewritten
                        // name is used in every key and in the >>Name value, so all of a control's
                        // entries agree, and no control key carries the '$' used by the form's own
                        // $this entries.
                        ControlName = ControlName.Replace("$", "_");
                        // Both parts are upper-cased before they are joined with '.', which makes
                        // the match below case-insensitive. For example, namespace
                        // "Autodesk.Map.IM.Forms.DialogControls" and class "TextBox" match the
                        // first case.
                        var ControlclassName = ControlList.StrValue("CLASSNAMESPACE").ToUpper() + "." + ControlList.StrValue("CLASSNAME").ToUpper();
                        // Maps the stored control class to one of the four ResX type names
                        // prepared above. That name is later written as the control's >>Type
                        // entry.
                        switch (ControlclassName ?? "")
                        {
                            case "AUTODESK.MAP.IM.FORMS.DIALOGCONTROLS.TEXTBOX":
                                {
                                    ControlTypeName = TypeName;
                                    break;
                                }
                            // Combo boxes are written with the same ResX.TextBox type name as text
                            // boxes.
                            case "AUTODESK.MAP.IM.FORMS.DIALOGCONTROLS.COMBOBOX":
                                {
                                    ControlTypeName = TypeName;
                                    break;
                                }
                            // Reference controls get the ResX.Reference type name.
                            case "AUTODESK.MAP.IM.FORMS.DIALOGCONTROLS.REFERENCE":
                                {
                                    ControlTypeName = TypeNameReference;
                                    break;
                                }
                            // Label controls get the ResX.Label type name.
                            case "AUTODESK.MAP.IM.FORMS.DIALOGCONTROLS.LABEL":
                                {
                                    ControlTypeName = TypeNameLabel;
                                    break;
                                }

                            // Any class not listed, including an empty namespace and class, falls
                            // back to the ResX.Unknown type name, so every control still receives
                            // a type entry.
                            default:
                                {
                                    ControlTypeName = TypeNameUnknown;
                                    break;
                                }
                        }

                        // Per-control designer and layout entries, all constant, except Caption,
                        // Location and Size, which come from the control row.
                        writer.WriteLine(" <data name=\"" + ControlName + ".Locked\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value>False</value>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".DefaultModifiers\" type=\"System.CodeDom.MemberAttributes, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value>Assembly</value>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".Modifiers\" type=\"System.CodeDom.MemberAttributes, System, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value>Assembly</value>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".AccessibleDescription\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value />");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".AccessibleName\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value />");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".Anchor\" type=\"System.Windows.Forms.AnchorStyles, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value>Top, Left</value>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".AutoScroll\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value>False</value>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".AutoScrollMargin\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                        writer.WriteLine("   <value>0, 0</value>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".AutoScrollMinSize\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                        writer.WriteLine("   <value>0, 0</value>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".BackgroundImage\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value/>");
                        writer.WriteLine(" </data>");
                        // The control's escaped caption is stored under a ".Caption" key, unlike
                        // the form and tab pages, which use ".Text".
                        writer.WriteLine(" <data name=\"" + ControlName + ".Caption\">");
                        writer.WriteLine("   <value>" + SecurityElement.Escape(ControlList.StrValue("caption")) + "</value>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".Dock\" type=\"System.Windows.Forms.DockStyle, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value>None</value>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".Enabled\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value>True</value>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".Font\" type=\"System.Resources.ResXNullRef, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value/>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".ImeMode\" type=\"System.Windows.Forms.ImeMode, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value>Inherit</value>");
                        writer.WriteLine(" </data>");
                        // Location comes from the LEFT and TOP columns. It is relative to the
                        // control's tab page, because the page is written as the control's parent
                        // below; for example, 10 and 40 give "10, 40".
                        writer.WriteLine(" <data name=\"" + ControlName + ".Location\" type=\"System.Drawing.Point, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                        writer.WriteLine("   <value>" + Conversions.ToString(ControlList.LngValue("LEFT")) + ", " + Conversions.ToString(ControlList.LngValue("TOP")) + "</value>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".RightToLeft\" type=\"System.Windows.Forms.RightToLeft, System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value>Inherit</value>");
                        writer.WriteLine(" </data>");
                        // Size comes from the WIDTH and HEIGHT columns. For example, 120 and 20
                        // give "120, 20".
                        writer.WriteLine(" <data name=\"" + ControlName + ".Size\" type=\"System.Drawing.Size, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a\">");
                        writer.WriteLine("   <value>" + Conversions.ToString(ControlList.LngValue("WIDTH")) + ", " + Conversions.ToString(ControlList.LngValue("HEIGHT")) + "</value>");
                        writer.WriteLine(" </data>");
                        // Every control is written with TabIndex 0, whatever its position on the
                        // page.
                        writer.WriteLine(" <data name=\"" + ControlName + ".TabIndex\" type=\"System.Int32, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value>0</value>");
                        writer.WriteLine(" </data>");
                        writer.WriteLine(" <data name=\"" + ControlName + ".Visible\" type=\"System.Boolean, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">");
                        writer.WriteLine("   <value>True</value>");
                        writer.WriteLine(" </data>");
                        // The object name is the '$'-rewritten name written unescaped, so it must
                        // match the prefix used in this control's property keys.
                        writer.WriteLine(" <data name=\"&gt;&gt;" + ControlName + ".Name\">");
                        writer.WriteLine("   <value>" + ControlName + "</value>");
                        writer.WriteLine(" </data>");
                        // The type name chosen by the switch for this row.
                        writer.WriteLine(" <data name=\"&gt;&gt;" + ControlName + ".Type\">");
                        writer.WriteLine("   <value>" + ControlTypeName + "</value>");
                        writer.WriteLine(" </data>");
                        // The parent is the TabPage whose tabid this control row was selected for.
                        writer.WriteLine(" <data name=\"&gt;&gt;" + ControlName + ".Parent\">");
                        writer.WriteLine("   <value>TabPage" + Conversions.ToString(TabID) + "</value>");
                        writer.WriteLine(" </data>");
                        // Writes the dialog-wide counter value as this control's ZOrder, then
                        // advances it for the next control on any page of the same dialog.
                        writer.WriteLine(" <data name=\"&gt;&gt;" + ControlName + ".ZOrder\">");
                        writer.WriteLine("   <value>" + Conversions.ToString(Counter) + "</value>");
                        writer.WriteLine(" </data>");
                        Counter += 1;
                    }

                    // Closing here lets the next tab page reopen the same reader with its own
                    // query.
                    ControlList.Close();
                }

                // Closes the root element only after the last tab page, so every data entry
                // written above lies inside it.
                writer.WriteLine("</root>");
                // Close flushes the writer's buffered text to disk and releases the file before
                // the next dialog opens its own file. Without it, the tail of the XML, including
                // the closing root tag, could be missing from disk.
                writer.Close();
            }

            // Releases the dialog query once every dialog has been written.
            DialogList.Close();
        }
    }
}
