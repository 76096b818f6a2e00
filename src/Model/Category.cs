/*
 * Groups the CategoryItem rows shown under one heading and tags them with a category type; only
 * the title raises change notifications.
 */
#region

using System.Collections.ObjectModel;
using AbCommons.ViewModels;
using WinPrivacyFixLibrary;

#endregion

namespace Win11PrivacyFix.Model
{
    /// <summary>
    /// Dataholder for a category with the given category items.
    /// </summary>
    public class Category : BaseViewModel
    {
        /// <summary>
        /// A plain public field, so assigning it later notifies no binding.
        /// </summary>
        public ActionObject.CategoryType CategoryType;
        private string _categoryTitle;

        public Category(ActionObject.CategoryType type, string Title)
        {
            CategoryTitle = Title;
            CategoryType = type;
        }

        public ObservableCollection<CategoryItem> CategoryItems { get; set; } = new ObservableCollection<CategoryItem>();

        public string CategoryTitle
        {
            get => _categoryTitle;
            set
            {
                _categoryTitle = value;
                InvokePropertyChanged(nameof(CategoryTitle));
            }
        }
    }
}
