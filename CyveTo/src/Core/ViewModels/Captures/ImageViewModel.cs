/*
 * Keeps the image this view shows, taken from the navigation parameter as either a file path or
 * raw bytes; each call sets only the property matching the parameter's type.
 */
using System;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.Resources;
using Zaldenia.Core.ViewModels.Base;
using CyveTo.Core.BL;
using CyveTo.Core.Controllers;
using CyveTo.Core.ViewModels.Common;

namespace CyveTo.Core.ViewModels.Captures
{
	public class ImageViewModel : AppViewModel
	{
		public string ImagePath { get; private set; }
		public byte[] Bytes { get; private set; }
		
		protected override void SetParameter(object Parameter)
		{
			base.SetParameter(Parameter);

			switch (Parameter)
			{
				case string imagePath: //a imagepath
					{
						ImagePath = imagePath;
						break;
					}

				case byte[] bytes: //or a byte[]
					{
						Bytes = bytes;
						break;
					}

				// Any other type, including null (which matches neither pattern), throws, so
				// callers must pass a string or a byte array.
				default:
					throw new NotSupportedException();
			}
		}
	}
}
