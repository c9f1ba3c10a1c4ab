namespace de.BrileTia.Core.Windows.WinAPI {
	/// <summary>
	/// The Shell link resolve flags.
	/// </summary>
	public enum IShellLinkResolveFlags : uint {
		/// <summary>
		/// Do not display a dialog box if the link cannot be resolved. When this
		/// flag is set, the high-order word of fFlags can be set to a time-out
		/// value that specifies the maximum amount of time to be spent resolving
		/// the link. The function returns if the link cannot be resolved within
		/// the time-out duration. If the high-order word is set to zero, the time-out
		/// duration will be set to the default value of 3,000 milliseconds (3 seconds).
		/// To specify a value, set the high word of fFlags to the desired time-out
		/// duration, in milliseconds. .
		/// </summary>
		SLR_NO_UI = 0x0001,

		/// <summary>
		/// Values are single bits, meant to be combined with OR even though the enum lacks a Flags
		/// attribute. The uint base leaves the high word free for a timeout used with SLR_NO_UI.
		/// Windows documents this bit as unused.
		/// </summary>
		SLR_ANY_MATCH = 0x0002,

		/// <summary>
		/// If the link object has changed, update its path and list of identifiers.
		/// If SLR_UPDATE is set, you do not need to call IPersistFile::IsDirty to 
		/// determine whether or not the link object has changed.
		/// </summary>
		SLR_UPDATE = 0x0004,

		/// <summary>
		/// If SLR_NOUPDATE is set, do not update the link information determined by 
		/// Shell Link. If this flag is not set, update the link information determined 
		/// by Shell Link. 
		/// </summary>
		SLR_NOUPDATE = 0x0008,

		/// <summary>
		/// If SLR_NOSEARCH is set, do not execute the search heuristics. If SLR_NOSEARCH 
		/// is not set, use the resolution heuristics to search for the link target.
		/// </summary>
		SLR_NOSEARCH = 0x0010,

		/// <summary>
		/// If SLR_NOTRACK is set, do not use the Distributed Link Tracking Service to 
		/// track the link target.
		/// </summary>
		SLR_NOTRACK = 0x0020,

		/// <summary>
		/// If SLR_NOLINKINFO is set, do not use any link information that may be stored 
		/// (for backward compatibility with legacy shortcuts only).
		/// </summary>
		SLR_NOLINKINFO = 0x0040,

		/// <summary>
		/// If SLR_INVOKE_MSI is set, call the Windows Installer?
		/// If SLR_MSI link flag is set without this flag, use SLR_INVOKE_MSI flag only
		/// if an MSI package path needs to be passed for the caller to get the unmangled
		/// target path. In this case this flag should only be used for non-executable 
		/// darwin targets of .lnk files.  If the SLR_INVOKE_MSI flag is not set, 
		/// SLR_NO_UI flag is ignored.
		/// </summary>
		SLR_INVOKE_MSI = 0x0080,

		/// <summary>
		/// If the link cannot be resolved, display a dialog box if SLR_NO_UI is not set. 
		/// This flag enables IShellLink::Resolve to handle its own messages internally. 
		/// Otherwise, IShellLink::Resolve will force the dialog 
		/// </summary>
		SLR_NO_UI_WITH_MSG_PUMP = 0x0101,

		/// <summary>
		/// When resolution fails, offers to delete the shortcut even if it does not point to a
		/// file. SLR_NO_UI_WITH_MSG_PUMP above is 0x0101, so it already includes the SLR_NO_UI bit.
		/// </summary>
		SLR_OFFER_DELETE_WITHOUT_FILE = 0x0200,

		/// <summary>
		/// Reports the link as dirty when its target is a redirected known folder.
		/// </summary>
		SLR_KNOWNFOLDER = 0x0400,

		/// <summary>
		/// Do not search ACL for relevant machine to start service.
		/// </summary>
		SLR_MACHINE_IN_LOCAL_TARGET = 0x0800,

		/// <summary>
		/// Update the original MachineID and SID in the shortcut.
		/// </summary>
		SLR_UPDATE_MACHINE_AND_SID = 0x1000
	}
}
