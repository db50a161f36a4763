/*
 * Wraps a surge suppressor metadata model, set once at construction, on a ModelBase.
 */
namespace TORTARIX.Models
{
    public class SurgeSuppressorModel:ModelBase
    {     
        /// <summary>
        /// Private setter: only the constructor assigns it.
        /// </summary>
        public SurgeSuppressorMetadataModel MetadataModel { get; private set; }



        public SurgeSuppressorModel(SurgeSuppressorMetadataModel surgeSuppressorMetadataModel)
            : base()
        {    
            MetadataModel = surgeSuppressorMetadataModel;
        }
    }
}
