/*
 * Supplies the About screen with an HTML body built from a template when a parameter arrives, and
 * a version line that combines the app's version and build number read from the device.
 */
using CyveTo.Core.BL.Sections;
using CyveTo.Core.BL;
using CyveTo.Core.ViewModels.Users;
using PCLStorage;
using Plugin.DeviceInfo;

namespace CyveTo.Core.ViewModels.Common
{
    public class AboutViewModel : AppViewModel
    {
        public string DisplayBody { get; set; }

        public string DisplayVersion
        {
            get
            {
                // T_Version is used as a format string whose first placeholder receives the
                // version followed by the build in parentheses, for example "2.1 (45)".
                return string.Format(T_Version, CrossDeviceInfo.Current.AppVersion + " (" + CrossDeviceInfo.Current.AppBuild + ")");
            }
        }

        protected override void SetParameter(object Parameter)
        {
            base.SetParameter(Parameter);

            // The body is rebuilt after the base has handled the parameter, and DisplayBody raises
            // no change notification of its own.
            DisplayBody = Utils.GenerateHtml("AboutTemplate.html", string.Empty, T_Body, true);
        }

        public string T_Body { get; private set; }
        public string T_Version { get; private set; }

    }
}
