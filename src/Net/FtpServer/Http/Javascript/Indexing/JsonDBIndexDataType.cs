namespace EnterpriseDT.Net.FtpServer.Http.Javascript.Indexing
{
    /// <summary>
    /// The type of the values a JSON store index holds; it selects the table they are kept in.
    /// </summary>
    internal enum JsonDBIndexDataType
    {
        Date,
        Number,
        String,
        Boolean
    }
}
