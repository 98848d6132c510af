namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Names used to set up the workflow databases.
    /// </summary>
    public static class DBWorkflowResource
    {
        /// <summary>
        /// The key, in the collection passed to Initialize, of the database file's path.
        /// </summary>
        public const string DBNVColumnName = "DBFilePath";
    }
}
