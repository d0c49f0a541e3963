namespace FMUDataModel
{
    /// <summary>
    /// Only holds nested enums; the constructor does nothing.
    /// </summary>
    public class EnumCollection
    {
        public EnumCollection()
        {
        }
        /// <summary>
        /// This enum hold the type of operation on barcode which will be done for the supplied printers.
        /// </summary>
        public enum BarcodeOperation
        {
            INSTALL,
            REMOVE,
            PRINT_ONLY
        }

        /// <summary>
        ///This enum hold the type of overwrite confimation operation.
        /// </summary>
        public enum OverwriteConfirmation
        {
            BARCODE_UTILITY,
            PCL_FONT_ID
        }

        /// <summary>
        /// This enum holds the state of a font install opeartion
        /// </summary>
        public enum State
        {
            /// <summary>
            /// Values follow declaration order from 0, so inserting or reordering members renumbers
            /// every member after that point.
            /// </summary>
            WAITING_TO_SEND,
            WAITING_TO_REMOVE,
            SENDING,
            REMOVING,
            SENT,
            REMOVED,
            SEND_FAILED,
            REMOVE_FAILED,
            WAITING_TO_INSTALL,
            INSTALLING,
            INSTALLATION_FAILED,
            INSTALLED,
            WAITING_TO_EXPORT,
            EXPORTING,
            EXPORT_FONT_FAILED,
            EXPORT_FONT_COMPLETED,
            VERIFING_FONT_INSTALL,
            UNKNOWN_STATUS
        }
    }
}
