// Namespaces the files import that hold no type (older homes of types now elsewhere).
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
