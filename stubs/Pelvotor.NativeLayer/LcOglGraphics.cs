// Part of the native-layer stand-in: the host's graphics that a render plug-in draws with (behind
// part 166's Graphics). No renderer is here: a graphics keeps the winding rule set on it, and the
// size of its window is that of its record, as the host that makes it lays it out.
public unsafe partial struct LcOglGraphics
{
    private int m_windowWidth, m_windowHeight;
    private TessellationWindingRule m_windingRule;

    public TessellationWindingRule GetPolygonTessellationWindingRule() { return m_windingRule; }

    public void SetPolygonTessellationWindingRule(TessellationWindingRule rule) { m_windingRule = rule; }

    public int GetWindowWidth() { return m_windowWidth; }

    public int GetWindowHeight() { return m_windowHeight; }
}
