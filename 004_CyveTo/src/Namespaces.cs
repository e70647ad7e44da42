// Namespaces the files import that hold no type (older homes of types now elsewhere).
namespace CyveTo.Core.BL.Extensions { }
namespace CyveTo.Core.BL.Listeners { }
namespace CyveTo.Core.Models { }
namespace CyveTo.Droid.Screens.Dialog { }
namespace CyveTo.Droid.Collections.Adapters { }
namespace CyveTo.Droid.Base.Elements { }
