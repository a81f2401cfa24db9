namespace Core.Common
{
    /// <summary>
    /// The top folders of the workflow task tree, as MenuNode.NodeType carries them.
    /// </summary>
    public enum NodeType
    {
        AllDocuments = 1,
        Recived = 2,
        Sent = 3,
        Project = 4,
        Archive = 5
    }
}
