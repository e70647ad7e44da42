/*
 * Names each kind of platform request, so a handler can tell which event args subclass arrived.
 */
namespace Zaldenia.Core.Controllers
{
    public enum InteractionType
    {
        Permission,
        Call,
        Mail,
        Map,
        Media,
        Pdf,
        Print,
        RateApp,
        Share,
        Url,
        Snackbar,
        OpenApp,
        Biometrics,
        FingerprintAuth
    }
}
