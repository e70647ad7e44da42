// Namespaces that usings in the first commit's files name and that hold no type: declared here, in the project whose
// files import them, so that those usings resolve.
namespace CyveTo.Core.BL.Extensions { }
namespace CyveTo.Core.BL.Listeners { }
namespace CyveTo.Core.Models { }
namespace CyveTo.Droid.Screens.Dialog { }
namespace CyveTo.Droid.Collections.Adapters { }
namespace CyveTo.Droid.Base.Elements { }
namespace Zaldenia.Core.Adapters { }
namespace Zaldenia.Core.BL.Accounts { }
namespace Zaldenia.Core.Common.Analytics { }
namespace Zaldenia.Core.Enums { }
namespace Zaldenia.Core.Extensions { }
namespace Zaldenia.Core.Interfaces.Content { }
namespace Zaldenia.Core.Resources { }
namespace Zaldenia.Core.Responses { }
namespace Zaldenia.Core.Services { }
namespace Zaldenia.Android.CoreElements.Fragments.Interfaces { }
namespace Zaldenia.Android.GoogleMaps.Overlays { }
namespace Zaldenia.Android.Lists.FullRecyclerView.Layout { }
namespace Java.IO { }
namespace Android.Text.Style { }
