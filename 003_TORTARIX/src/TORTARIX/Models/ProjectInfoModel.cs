/*
 * Holds the path and extension-less name of a project file picked in an open-file dialog, raising
 * a change notification only when the name actually changes.
 */
using Microsoft.Win32;

namespace TORTARIX.Models
{
    public class ProjectInfoModel : ModelBase
    {
        public const string FileNamePropName = "FileName";

        private string _fileName;

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                if (_fileName != value)
                {
                    _fileName = value;
                    NotifyPropertyChanged(FileNamePropName);
                }
            }
        }

        public string FilePath
        {
            get;
            set;
        }

        public void SetPath(OpenFileDialog dialog)
        {
            try
            {
                FilePath = dialog.FileName;
                // Keeps the text before the last dot, so "plant.v2.prj" gives "plant.v2"; a name
                // without a dot makes Substring get -1 and throw, and the catch then clears both
                // properties.
                FileName = dialog.SafeFileName.Substring(0, dialog.SafeFileName.LastIndexOf('.'));
            }
            catch
            {
                FilePath = null;
                FileName = null;
            }
        }
    }
}
