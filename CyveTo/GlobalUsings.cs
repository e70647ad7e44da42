// Names the files reach without importing them: ViewProperties as a type-like prefix, the view
// extensions of Zaldenia.Android.UI, and the text helpers of Zaldenia.Android.Base.Utils.
global using ViewProperties = Zaldenia.Android.UI.ViewProperties;
global using Zaldenia.Android.UI;
global using Zaldenia.Android.Base.Utils;
