/*
 * Loads the base style dictionary XAML that MyStyles merges before adding its own resources.
 */
namespace FENVOVEL.Resources.Styles.Base
{
    using Elements;

    public partial class BaseStyles : ResourceDictionary
    {
        public BaseStyles()
        { 
            InitializeComponent();
        }
    }
}
