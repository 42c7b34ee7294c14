using System;

namespace SymeVik.DataCradle.BusSdk.DataCradleModels
{
    /// <summary>
    /// Extendable base record with required metadata
    /// </summary>
    public abstract record DcBaseRecord
    {
        /// <summary>
        /// Table Name
        /// </summary>
        public string TableName { get; set; }
        /// <summary>
        /// Timestamp
        /// </summary>
        public DateTime DateTimeUtc { get; set; }

        /// <summary>
        /// Base Constructor
        /// Assigns TableName by default
        /// </summary>
        protected DcBaseRecord()
        {
            // Empty table names route as "na" through RouteKeyClean.
            TableName = string.Empty;
        }

        /// <summary>
        /// Copy constructor used by record with-expressions; derived records copy their own
        /// members.
        /// </summary>
        protected DcBaseRecord(DcBaseRecord original)
        {
            TableName = original.TableName;
            DateTimeUtc = original.DateTimeUtc;
        }
        /// <summary>
        /// Each derived record supplies the Type header value that subscribers dispatch on.
        /// </summary>
        internal abstract string GetMessageType();
    }
}
