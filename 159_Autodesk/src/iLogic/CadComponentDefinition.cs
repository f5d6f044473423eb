/*
 * Wraps whichever of a part definition, assembly definition or flat pattern a document or
 * component definition provides, so callers can read parameters, work features and iMate
 * definitions without checking the type themselves. The constructors fill at most one field, while
 * the setters can fill more; every getter checks part first, then assembly, then flat pattern, and
 * returns null when none is set.
 */
namespace iLogic
{
  public class CadComponentDefinition
  {
    private Inventor.PartComponentDefinition m_partDef;
    private Inventor.AssemblyComponentDefinition m_assemDef;
    private Inventor.FlatPattern m_flatPatternDef;

    /// <summary>
    /// Only part and assembly documents fill a field; any other document type, such as a drawing,
    /// leaves all three null so every getter returns null.
    /// </summary>
    public CadComponentDefinition(Inventor.Document doc)
    {
      switch (doc.DocumentType)
      {
        case Inventor.DocumentTypeEnum.kPartDocumentObject:
          var ptDoc = (Inventor.PartDocument)doc;
          m_partDef = ptDoc.ComponentDefinition;
          break;

        case Inventor.DocumentTypeEnum.kAssemblyDocumentObject:
          var asDoc = (Inventor.AssemblyDocument)doc;
          m_assemDef = asDoc.ComponentDefinition;
          break;
      }
    }

    /// <summary>
    /// Tries the casts in order and stops at the first match; an unmatched or null definition
    /// leaves all fields null.
    /// </summary>
    public CadComponentDefinition(Inventor.ComponentDefinition compDef)
    {
      m_partDef = compDef as Inventor.PartComponentDefinition;
      if (m_partDef == null) 
      {
        m_assemDef = compDef as Inventor.AssemblyComponentDefinition;
        if (m_assemDef == null)
        {
          m_flatPatternDef = compDef as Inventor.FlatPattern;
        }
      }
    }

    public Inventor.PartComponentDefinition PartDefinition
    {
      set { m_partDef = value; }
      get { return m_partDef; }
    }

    public Inventor.AssemblyComponentDefinition AssemblyDefinition
    {
      set { m_assemDef = value; }
      get { return m_assemDef; }
    }

    public Inventor.FlatPattern FlatPattern
    {
      set { m_flatPatternDef = value; }
      get { return m_flatPatternDef; }
    }

    public Inventor.Parameters Parameters
    {
      get 
      {
        if (m_partDef != null) return m_partDef.Parameters;
        if (m_assemDef != null) return m_assemDef.Parameters;
        if (m_flatPatternDef != null) return m_flatPatternDef.Parameters;
        return null;
      }
    }

    public Inventor.WorkPlanes WorkPlanes
    {
      get
      {
        if (m_partDef != null) return m_partDef.WorkPlanes;
        if (m_assemDef != null) return m_assemDef.WorkPlanes;
        if (m_flatPatternDef != null) return m_flatPatternDef.WorkPlanes;
        return null;
      }
    }

    public Inventor.WorkAxes WorkAxes
    {
      get
      {
        if (m_partDef != null) return m_partDef.WorkAxes;
        if (m_assemDef != null) return m_assemDef.WorkAxes;
        if (m_flatPatternDef != null) return m_flatPatternDef.WorkAxes;
        return null;
      }
    }

    public Inventor.WorkPoints WorkPoints
    {
      get
      {
        if (m_partDef != null) return m_partDef.WorkPoints;
        if (m_assemDef != null) return m_assemDef.WorkPoints;
        if (m_flatPatternDef != null) return m_flatPatternDef.WorkPoints;
        return null;
      }
    }

    /// <summary>
    /// Flat patterns are not consulted here, so a wrapper holding only a flat pattern returns null.
    /// </summary>
    public Inventor.iMateDefinitions iMateDefinitions
    {
      get
      {
        if (m_partDef != null) return m_partDef.iMateDefinitions;
        if (m_assemDef != null) return m_assemDef.iMateDefinitions;
        return null;
      }
    }
   
  }
}
