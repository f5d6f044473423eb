/*
 * Wraps a native AreaSymbolization2D and exposes its edge stroke and its fill as managed wrappers.
 * Each wrapper that exists has its ModelChanged event routed into this object's OnModelChanged. A
 * change to the stroke or the fill therefore reaches whoever listens on the symbolization.
 */
using System;
using MdfModel;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    public partial class MdfAreaSymbolization2D : MdfSymbolization
    {
        public MdfFill Fill { get { return m_pflFill; } }
        
        public MdfStroke Edge { get { return m_pstkEdge; } }
        // Constructs an MdfAreaSymbolization2D from a native AreaSymbolization2D
        public unsafe MdfAreaSymbolization2D(AreaSymbolization2D* pAreaSymbolization) : base((Symbolization*)pAreaSymbolization)
        {
            bool suppressDisposeManagedResources = false;
            try
            {
                // A missing native stroke or fill leaves Edge or Fill null, so callers must check
                // for null before use.
                if (pAreaSymbolization->GetStroke() == null)
                {
                    m_pstkEdge = null;
                }
                else
                {
                    Stroke* pStroke = pAreaSymbolization->GetStroke();
                    m_pstkEdge = new MdfStroke(pStroke);
                    m_pstkEdge.ModelChanged += new MapDefinitionChangedEventHandler(this.OnModelChanged);
                }

                if (pAreaSymbolization->GetFill() == null)
                {
                    m_pflFill = null;
                }
                else
                {
                    Fill* pFill = pAreaSymbolization->GetFill();
                    m_pflFill = new MdfFill(pFill);
                    m_pflFill.ModelChanged += new MapDefinitionChangedEventHandler(this.OnModelChanged);
                }

                // Marks this instance as one that must be disposed properly; the flag is set only
                // after both child wrappers are built.
                Dispose = true;
                suppressDisposeManagedResources = true;
            }
            finally
            {
                if (!suppressDisposeManagedResources)
                    DisposeManagedResources();
            }
        }

        private MdfFill m_pflFill;
        private MdfStroke m_pstkEdge;

        /// <summary>
        /// Narrows the stored base pointer to the area-specific native type.
        /// </summary>
        internal unsafe AreaSymbolization2D* GetInternalAreaSymbolization()
        {
            return (AreaSymbolization2D*)GetInternalObject();
        }

        public void DisposeManagedResources()
        {
            System.GC.SuppressFinalize(this);
        }

    }
}
