using System;
using System.Data;

using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Common.Interfaces.Projects
{
    /// <summary>
    /// The specific TAKEOFF project type.
    /// One table maps to another takeup container.
    /// Partially mimic RDF "model" from Softing Guide (page 39).
    /// 
    /// Behind the scenes:
    ///     The aggregation relationship allows BC(Being Contained)'s lifetime to exceed that of BR(Being Refered).
    ///     Raw pointer is used between outer class TP and Section to fulfill aggregation.
    ///     TP is consider to be the owner of sections, i.e., CBR(Container Being Refered).
    /// </summary>
    public interface ITakeoffProject : IDisposable
    {
        /// <summary>
        /// Load this instance.
        /// Post:downloads and parses TP file; setup sub-instance relation; trigger loadingSuccessfully event.
        /// </summary>
        bool Load();

        /// <summary>
        /// Close this instance.
        /// </summary>
        bool Close();

        /// <summary>
        /// Save this instance at different path.
        /// Post: save the current opened project to the hard drive; trigger savingSuccessfully event.
        /// </summary>
        bool SaveAs(string anotherPath);

        /// <summary>
        /// Save in place; copyFile selects whether a file copy is also made.
        /// </summary>
        bool Save(bool copyFile);

        string ProjectName { get; set; }

        /// <summary>
        /// Project file password, used together with the Locked and ReadOnly state.
        /// </summary>
        string Password { get; set;}
        
        bool IsDirty { get; set;}
        
        bool IsMetric { get; }

        /// <summary>
        /// Gets the currency string in project. This will be used for single item cost and summary cost.
        /// <remarks>About this string:
        /// It can be set in project setup.
        /// It can contain the short symbol, i.e. $, €.
        /// It can contain the long string, i.e. Canadian Dollar, Australian Dollar, Euro, Pound.
        /// And it will be saved in project file.
        /// This string will be used to do some formating when calculating cost.
        /// We shall store this string in the format. This class doesn't do any formatting.
        /// </remarks>
        /// </summary>
        /// <value>The currency string in project.</value>
        string Currency { get; }

        /// <summary>
        /// Gets or sets a value indicating whether to use long currency format in UI.
        /// <remarks>
        /// Makes sense only when the Currency contains long currency.
        /// If the currency contains short symbol, this one will be false.
        /// </remarks>
        /// </summary>
        /// <value><c>true</c> if use long currency format in UI; otherwise, <c>false</c>.</value>
        bool CurrencyFormatUseLong { get; set; }

        /// <summary>
        /// SyncLock and SyncUnLock must be called in pairs around shared project access.
        /// </summary>
        bool Locked { get; set; }
        
        bool ReadOnly { get; }
        
        string OriginalFile { get; }
        
        string FilePath { get; }
        
        string DbFile { get; }
        
        string LocalFilePath { get; }
        
        /// <summary>
        /// Connection to the project database, used for example by comparison results to store and
        /// remove themselves.
        /// </summary>
        IDbConnection ActiveDbConnection { get; }
        
        TakeoffProjectState State { get; }
        
        ITakeoffInstance TakeoffInstance { get; }
        
        ITakeoffProjectSettings ProjectSettings { get; }
        
        IDocumentManager DocumentManager { get; }

        ITakeoffEntityProcessor EntityProcessor { get; }

        void SyncLock();

        void SyncUnLock();
    }
}
