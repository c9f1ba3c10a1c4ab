/*
 * Writes Windows shortcut files through the Shell's COM link object. Create instantiates the COM
 * class, sets the target and arguments through IShellLinkW, then casts the same object to
 * IPersistFile to save it. The COM reference is released in finally, even when a step throws.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using de.BrileTia.Core.Windows.WinAPI;

namespace de.BrileTia.Core.Windows {
	/// <summary>
	/// Windows-Verknüpfungen (.lnk) über das IShellLink-Objekt der Shell; nur unter Windows
	/// </summary>
	public static class ShellLink {
		[ComImport, Guid ("00021401-0000-0000-C000-000000000046")]
		private class CShellLink {
		}

		/// <summary>
		/// An InterfaceIsIUnknown interface is called by vtable slot position. The members must
		/// therefore keep exactly this order, including ones never called here; reordering or
		/// removing any of them would send calls to the wrong native method.
		/// </summary>
		[ComImport, InterfaceType (ComInterfaceType.InterfaceIsIUnknown), Guid ("000214F9-0000-0000-C000-000000000046")]
		private interface IShellLinkW {
			void GetPath ([Out, MarshalAs (UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxPath, IntPtr pfd, uint fFlags);
			void GetIDList (out IntPtr ppidl);
			void SetIDList (IntPtr pidl);
			void GetDescription ([Out, MarshalAs (UnmanagedType.LPWStr)] StringBuilder pszName, int cchMaxName);
			void SetDescription ([MarshalAs (UnmanagedType.LPWStr)] string pszName);
			void GetWorkingDirectory ([Out, MarshalAs (UnmanagedType.LPWStr)] StringBuilder pszDir, int cchMaxPath);
			void SetWorkingDirectory ([MarshalAs (UnmanagedType.LPWStr)] string pszDir);
			void GetArguments ([Out, MarshalAs (UnmanagedType.LPWStr)] StringBuilder pszArgs, int cchMaxPath);
			void SetArguments ([MarshalAs (UnmanagedType.LPWStr)] string pszArgs);
			void GetHotkey (out short pwHotkey);
			void SetHotkey (short wHotkey);
			void GetShowCmd (out int piShowCmd);
			void SetShowCmd (int iShowCmd);
			void GetIconLocation ([Out, MarshalAs (UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cchIconPath, out int piIcon);
			void SetIconLocation ([MarshalAs (UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
			void SetRelativePath ([MarshalAs (UnmanagedType.LPWStr)] string pszPathRel, int dwReserved);
			void Resolve (IntPtr hwnd, IShellLinkResolveFlags fFlags);
			void SetPath ([MarshalAs (UnmanagedType.LPWStr)] string pszFile);
		}

		/// <summary>
		/// Schreibt eine Verknüpfung, die targetPath mit den Argumenten startet
		/// </summary>
		public static void Create (string linkFile, string targetPath, string arguments) {
			// Using new on the ComImport class creates the COM object from its class GUID, and the
			// cast queries it for IShellLinkW.
			var link = (IShellLinkW)new CShellLink ();
			// The path and the arguments must both be set before the save, because the save writes
			// the object's current state to linkFile. The false argument of Save leaves the link
			// object's current file unchanged.
			try {
				link.SetPath (targetPath);
				link.SetArguments (arguments);
				((IPersistFile)link).Save (linkFile, false);
			}
			finally {
				// The runtime wrapper's COM reference is released here right away, instead of
				// waiting for garbage collection.
				Marshal.ReleaseComObject (link);
			}
		}
	}
}
