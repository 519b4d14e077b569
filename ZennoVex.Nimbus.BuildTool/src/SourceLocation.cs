/// <summary>
/// A document path with the line and column range of a source span.
/// </summary>
internal class SourceLocation
{
    /// <summary>
    /// SourceLocationFinder sets this only when the symbol document's location is non-empty.
    /// </summary>
    private string documentPath;
    /// <summary>
    /// Line and column values are copied as the symbol reader reports them; nothing here checks
    /// that start precedes end.
    /// </summary>
    private int startLine;
    private int endLine;
    private int startColumn;
    private int endColumn;

    public string GetDocumentPath()
    {
        return documentPath;
    }

    public void SetDocumentPath(string value)
    {
        documentPath = value;
    }

    public int GetStartLine()
    {
        return startLine;
    }

    public void SetStartLine(int value)
    {
        startLine = value;
    }

    public int GetEndLine()
    {
        return endLine;
    }

    public void SetEndLine(int value)
    {
        endLine = value;
    }

    public int GetStartColumn()
    {
        return startColumn;
    }

    public void SetStartColumn(int value)
    {
        startColumn = value;
    }

    public int GetEndColumn()
    {
        return endColumn;
    }

    public void SetEndColumn(int value)
    {
        endColumn = value;
    }

    /// <summary>
    /// Leaves the path null and all positions zero until the setters run.
    /// </summary>
    public SourceLocation()
    {
    }
}
