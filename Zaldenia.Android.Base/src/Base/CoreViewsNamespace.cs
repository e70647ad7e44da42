// BaseActivity imports Zaldenia.Core.Views, which Zaldenia.Core does not declare.
namespace Zaldenia.Core.Views
{
}
