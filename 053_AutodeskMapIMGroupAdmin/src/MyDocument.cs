/*
 * When the document plug-in loads, it has TreeMenuFilterUtil fill a new Hashtable using the
 * document's connection and the application's current user. It then assigns that table as the
 * document's menu filter.
 */
using System;
using System.Collections;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.GroupAdmin;


    public class MyDocument : DocumentPlugIn
    {
        // Constructors
        public MyDocument() : base()
        {
            // Verdrahtete Ereignishandlerdelegaten hinzufügen
            Load += new EventHandler(MyDocument_Load);
        }

        // Methods
        private void MyDocument_Load(object sender, EventArgs e)
        {
            TreeMenuFilterUtil filterUtil = null;
            Hashtable copy = null;
            filterUtil = new TreeMenuFilterUtil();
            // The table is created empty on every load, so its entries come only from
            // LoadTreeMenuFilterDocument for the current user.
            copy = new Hashtable();
            filterUtil.LoadTreeMenuFilterDocument((Connection) base.Document.Connection, copy, base.Application.User);
            base.Document.MenuFilter = copy;
        }
    }
