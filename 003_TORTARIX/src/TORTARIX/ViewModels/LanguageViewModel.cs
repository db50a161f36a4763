/*
 * View model of the language menu: each command switches the shown strings to one culture, saves
 * it as the user's language setting and then calls languageChanged so the views can refresh.
 */
using System.Windows.Input;
using TORTARIX.Command;
using TORTARIX.Core.ResourceManagement;
using TORTARIX.Properties;

namespace TORTARIX.ViewModels
{
    /// <summary>
    /// The view model of Help > Language: one command per language.
    /// </summary>
    public class LanguageViewModel : ViewModelBase
    {
        #region Delegates

        /// <summary>
        /// Raised after the language changed.
        /// </summary>
        public delegate void LanguageChanged();

        #endregion

        #region Fields

        /// <summary>
        /// Called after the language changed.
        /// </summary>
        public LanguageChanged languageChanged;

        /// <summary>
        /// Each is created on first read of its command property and reused after that, so every
        /// binding to a property gets the same command object.
        /// </summary>
        private RelayCommand _germanCommand;
        private RelayCommand _englishCommand;
        private RelayCommand _frenchCommand;
        private RelayCommand _spanishCommand;
        private RelayCommand _portugueseCommand;
        private RelayCommand _russianCommand;
        private RelayCommand _turkeyCommand;
        private RelayCommand _italianCommand;
        private RelayCommand _chineseCommand;

        #endregion

        #region Commands

        /// <summary>
        /// Built without a predicate, so every language command is always enabled; the command
        /// parameter is ignored and the culture name is fixed.
        /// </summary>
        public ICommand GermanCommand
        {
            get { return _germanCommand ?? (_germanCommand = new RelayCommand(param => SetLanguage("de-DE"))); }
        }

        public ICommand EnglishCommand
        {
            get { return _englishCommand ?? (_englishCommand = new RelayCommand(param => SetLanguage("en-US"))); }
        }

        public ICommand FrenchCommand
        {
            get { return _frenchCommand ?? (_frenchCommand = new RelayCommand(param => SetLanguage("fr-FR"))); }
        }

        public ICommand SpanishCommand
        {
            get { return _spanishCommand ?? (_spanishCommand = new RelayCommand(param => SetLanguage("es-ES"))); }
        }

        public ICommand PortugueseCommand
        {
            get { return _portugueseCommand ?? (_portugueseCommand = new RelayCommand(param => SetLanguage("pt-BR"))); }
        }

        public ICommand RussianCommand
        {
            get { return _russianCommand ?? (_russianCommand = new RelayCommand(param => SetLanguage("ru-RU"))); }
        }

        public ICommand TurkeyCommand
        {
            get { return _turkeyCommand ?? (_turkeyCommand = new RelayCommand(param => SetLanguage("tr-TR"))); }
        }

        public ICommand ItalianCommand
        {
            get { return _italianCommand ?? (_italianCommand = new RelayCommand(param => SetLanguage("it-IT"))); }
        }

        public ICommand ChineseCommand
        {
            get { return _chineseCommand ?? (_chineseCommand = new RelayCommand(param => SetLanguage("zh-CN"))); }
        }

        #endregion

        #region Methods

        private void SetLanguage(string language)
        {
            // The resource manager is switched first and the setting saved next, so the callback
            // runs only after both, and the next start uses the same language.
            ResourceManager.Language = language;
            Settings.Default.Language = language;
            // Save writes the user-scoped setting to the user's settings store; without it the
            // choice would last only for this run.
            Settings.Default.Save();

            // The callback is optional; with no subscriber the language still changes and is
            // saved.
            if (languageChanged != null)
            {
                languageChanged();
            }
        }

        #endregion
    }
}
