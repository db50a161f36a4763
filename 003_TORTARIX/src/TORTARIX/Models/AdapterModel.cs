/*
 * Holds one adapter metadata model, supplied at construction and readable but not replaceable from
 * outside.
 */
namespace TORTARIX.Models
{
    public class AdapterModel : ModelBase
    {
        #region Variables

        private AdapterMetadataModel _metadataModel;

        #endregion

        #region Events & Properties
        
        public AdapterMetadataModel MetadataModel
        {
            get { return _metadataModel; }
            // Private setter: only this class can reassign it; the constructor accepts null
            // unchecked.
            private set { _metadataModel = value; }
        }

        #endregion

        #region Constructor

        public AdapterModel(AdapterMetadataModel adapterMetadataModel)
        {
            MetadataModel = adapterMetadataModel;
        }

        #endregion
    }
}
