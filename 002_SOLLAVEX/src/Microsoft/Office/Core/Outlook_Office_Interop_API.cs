/*
 * Declares by hand the Office COM types the add-in compiles against: command bar enumerations, the
 * button click delegate, the command bar, control and button interfaces, and the ribbon
 * interfaces. The ribbon class implements IRibbonExtensibility and receives the other two ribbon
 * interfaces. ComImport with a Guid ties each interface to a COM interface id, and DispId gives
 * each member its dispatch id. MarshalAs attributes fix how strings (BSTR), objects (VARIANT or
 * IDispatch) and enumerators cross the COM boundary. Interfaces inherit from empty base interfaces
 * and declare only the members they list.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core {
	#region Office Enumerations
	
	[TypeLibType(((short)(384)))]
	public enum MsoBarPosition {
		
		msoBarLeft = 0,
		
		msoBarTop = 1,
		
		msoBarRight = 2,
		
		msoBarBottom = 3,
		
		msoBarFloating = 4,
		
		msoBarPopup = 5,
		
		msoBarMenuBar = 6,
	}
	
	/// <summary>
	/// Each value is a single bit, so protections combine with a bitwise OR: msoBarNoResize |
	/// msoBarNoMove gives 6. msoBarNoProtection, 0, means no bit is set.
	/// </summary>
	[TypeLibType(((short)(384)))]
	public enum MsoBarProtection {
		
		msoBarNoProtection = 0,
		
		msoBarNoCustomize = 1,
		
		msoBarNoResize = 2,
		
		msoBarNoMove = 4,
		
		msoBarNoChangeVisible = 8,
		
		msoBarNoChangeDock = 16,
		
		msoBarNoVerticalDock = 32,
		
		msoBarNoHorizontalDock = 64,
	}
	
	/// <summary>
	/// The values are not contiguous, so code should use the names rather than count on a sequence.
	/// </summary>
	[TypeLibType(((short)(384)))]
	public enum MsoButtonStyle {
		
		msoButtonAutomatic = 0,
		
		msoButtonIcon = 1,
		
		msoButtonCaption = 2,
		
		msoButtonIconAndCaption = 3,
		
		msoButtonIconAndWrapCaption = 7,
		
		msoButtonIconAndCaptionBelow = 11,
		
		msoButtonWrapCaption = 14,
		
		msoButtonIconAndWrapCaptionBelow = 15,
	}
	
	/// <summary>
	/// No values are given, so members number from 0 in declaration order: msoControlCustom is 0,
	/// msoControlButton 1, msoControlAutoCompleteCombo 26. Inserting or reordering a member changes
	/// every value after it.
	/// </summary>
	[TypeLibType(((short)(384)))]
	public enum MsoControlType {
		
		msoControlCustom,
		
		msoControlButton,
		
		msoControlEdit,
		
		msoControlDropdown,
		
		msoControlComboBox,
		
		msoControlButtonDropdown,
		
		msoControlSplitDropdown,
		
		msoControlOCXDropdown,
		
		msoControlGenericDropdown,
		
		msoControlGraphicDropdown,
		
		msoControlPopup,
		
		msoControlGraphicPopup,
		
		msoControlButtonPopup,
		
		msoControlSplitButtonPopup,
		
		msoControlSplitButtonMRUPopup,
		
		msoControlLabel,
		
		msoControlExpandingGrid,
		
		msoControlSplitExpandingGrid,
		
		msoControlGrid,
		
		msoControlGauge,
		
		msoControlGraphicCombo,
		
		msoControlPane,
		
		msoControlActiveX,
		
		msoControlSpinner,
		
		msoControlLabelEx,
		
		msoControlWorkPane,
		
		msoControlAutoCompleteCombo,
	}
	
	#endregion
	
	#region Office Delegates
	
	/// <summary>
	/// The handler receives the clicked button, and CancelDefault by reference, so it can write
	/// back a value the event source reads afterwards. ComVisible(false) keeps the delegate type
	/// from being exposed to COM.
	/// </summary>
	[Guid("5723E540-33CF-11D2-85DA-00A0248F54AB")]
	[ComVisible(false)]
	public delegate void _CommandBarButtonEvents_ClickEventHandler([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton Ctrl, [In, Out] ref bool CancelDefault);
	
	#endregion
}

namespace Microsoft.Office.Core {
	
	#region Office Interfaces
	
	// Dual interface CommandBarControl
	[ComImport()]
	[Guid("000C0308-0000-0000-C000-000000000046")]
	[TypeLibType(((short)(4288)))]
	public interface CommandBarControl : _IMsoOleAccDispObj, IAccessible {
		
		/// <summary>
		/// Read-only; no setter is declared for Id or Index.
		/// </summary>
		[DispId(1610874899)]
		int Id {
			get;
		}
		
		[DispId(1610874900)]
		int Index {
			get;
		}
	}
	
	// Dual interface CommandBarPopup
	[ComImport()]
	[Guid("000C030A-0000-0000-C000-000000000046")]
	[TypeLibType(((short)(4288)))]
	public interface CommandBarPopup : CommandBarControl, _IMsoOleAccDispObj, IAccessible {
		
		/// <summary>
		/// Caption, Enabled and Tag carry the same dispatch ids here as on CommandBarButton below.
		/// </summary>
		[DispId(1610874883)]
		string Caption {
			// Strings cross as BSTR in both directions.
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[param: In()]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		
		[DispId(1610874890)]
		bool Enabled {
			get;
			[param: In()]
			set;
		}
		
		[DispId(1610874911)]
		int Priority {
			get;
			[param: In()]
			set;
		}
		
		[DispId(1610874915)]
		string Tag {
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[param: In()]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		
		[DispId(1610874917)]
		string TooltipText {
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[param: In()]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		
		[DispId(1610874921)]
		bool Visible {
			get;
			[param: In()]
			set;
		}
		
		/// <summary>
		/// Read-only, and returned as an interface pointer.
		/// </summary>
		[DispId(1610940416)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandBar CommandBar {
			get;
		}
	}
	
	// Dual interface CommandBar
	[ComImport()]
	[Guid("000C0304-0000-0000-C000-000000000046")]
	[TypeLibType(((short)(4288)))]
	public interface CommandBar : _IMsoOleAccDispObj, IAccessible {
		
		[DispId(1610874883)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandBarControls Controls {
			get;
		}
		
		/// <summary>
		/// Gets and sets a combination of MsoBarProtection bits.
		/// </summary>
		[DispId(1610874903)]
		MsoBarProtection Protection {
			get;
			[param: In()]
			set;
		}
		
		[DispId(1610874905)]
		void Reset();
		
		[DispId(1610874910)]
		bool Visible {
			get;
			[param: In()]
			set;
		}
		
		[DispId(1610874916)]
		int Id {
			get;
		}
	}
	
	// Dual interface CommandBarControls
	[ComImport()]
	[Guid("000C0306-0000-0000-C000-000000000046")]
	[TypeLibType(((short)(4288)))]
	[DefaultMember("Item")]
	public interface CommandBarControls : _IMsoDispObj, IEnumerable {
		
		/// <summary>
		/// Every argument is optional and marshalled as a VARIANT, so callers pass Type.Missing for
		/// those they leave out. The result is the newly added control.
		/// </summary>
		[DispId(1610809344)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandBarControl Add([In, Optional()] [MarshalAs(UnmanagedType.Struct)] object Type, [In, Optional()] [MarshalAs(UnmanagedType.Struct)] object Id, [In, Optional()] [MarshalAs(UnmanagedType.Struct)] object Parameter, [In, Optional()] [MarshalAs(UnmanagedType.Struct)] object Before, [In, Optional()] [MarshalAs(UnmanagedType.Struct)] object Temporary);
		
		/// <summary>
		/// DispId -4 is the standard COM enumerator id. The custom marshaler turns the COM
		/// enumerator into an IEnumerator so foreach works, and new hides the inherited
		/// IEnumerable.GetEnumerator with this marshalled version.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, C" +
            "ustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();
	}
	
	// Dual interface _CommandBars
	[ComImport()]
	[Guid("000C0302-0000-0000-C000-000000000046")]
	[TypeLibType(((short)(4288)))]
	public interface _CommandBars : _IMsoDispObj, IEnumerable {
		
		[DispId(1610809346)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandBar Add([In, Optional()] [MarshalAs(UnmanagedType.Struct)] object Name, [In, Optional()] [MarshalAs(UnmanagedType.Struct)] object Position, [In, Optional()] [MarshalAs(UnmanagedType.Struct)] object MenuBar, [In, Optional()] [MarshalAs(UnmanagedType.Struct)] object Temporary);
		
		/// <summary>
		/// DispId 0 makes this indexer the default member. The index is marshalled as a VARIANT, so
		/// any VARIANT-compatible value can be passed.
		/// </summary>
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandBar this[[In, MarshalAs(UnmanagedType.Struct)] object Index] {
			get;
		}
		
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, C" +
            "ustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();
	}
	
	#endregion
	
	#region Office IRibbon Interfaces
	
	/// <summary>
	/// Implemented by ContactContextMenuRibbon; GetCustomUI returns the ribbon XML as a BSTR.
	/// </summary>
	[ComImport()]
	[Guid("000C0396-0000-0000-C000-000000000046")]
	[TypeLibType(((short)(4288)))]
	public interface IRibbonExtensibility {
		
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCustomUI([In, MarshalAs(UnmanagedType.BStr)] string RibbonID);
	}
	
	/// <summary>
	/// Office passes this to each ribbon callback. Id names the control, and Context is the window
	/// or item object, passed as IDispatch, that getContactItem type-tests.
	/// </summary>
	[ComImport()]
	[Guid("000C0395-0000-0000-C000-000000000046")]
	[TypeLibType(((short)(4288)))]
	public interface IRibbonControl {
		
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Id {
			get;
		}
		
		[DispId(2)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object Context {
			get;
		}
	}
	
	/// <summary>
	/// Invalidate refreshes every custom control. InvalidateControl refreshes only the one whose id
	/// is given.
	/// </summary>
	[ComImport()]
	[Guid("000C03A7-0000-0000-C000-000000000046")]
	[TypeLibType(((short)(4288)))]
	public interface IRibbonUI {
		
		[DispId(1)]
		void Invalidate();
		
		[DispId(2)]
		void InvalidateControl([In, MarshalAs(UnmanagedType.BStr)] string ControlID);
	}
	
	#endregion
}

namespace Microsoft.Office.Core {
	
	#region Office base and command bar button interfaces
	
	/// <summary>
	/// Empty base interfaces with members declared nowhere here; they exist so the interfaces in
	/// this file can name them as bases.
	/// </summary>
	[ComImport()]
	[Guid("000C0300-0000-0000-C000-000000000046")]
	public interface _IMsoDispObj {
	}
	
	[ComImport()]
	[Guid("000C0301-0000-0000-C000-000000000046")]
	public interface _IMsoOleAccDispObj {
	}
	
	[ComImport()]
	[Guid("618736E0-3C3D-11CF-810C-00AA00389B71")]
	public interface IAccessible {
	}
	
	// The command bars of a window: _CommandBars under its coclass name
	[ComImport()]
	[Guid("000C0302-0000-0000-C000-000000000046")]
	public interface CommandBars : _CommandBars {
	}
	
	// Dual interface CommandBarButton, with the Click event of _CommandBarButtonEvents
	[ComImport()]
	[Guid("000C030E-0000-0000-C000-000000000046")]
	[TypeLibType(((short)(4288)))]
	public interface CommandBarButton : CommandBarControl, _CommandBarButtonEvents_Event {
		
		[DispId(1610874883)]
		string Caption {
			get;
			[param: In()]
			set;
		}
		
		[DispId(1610874890)]
		bool Enabled {
			get;
			[param: In()]
			set;
		}
		
		[DispId(1610874915)]
		string Tag {
			get;
			[param: In()]
			set;
		}
		
		/// <summary>
		/// Picture and Mask take an IPictureDisp, the type ConvertImage.Convert produces from an
		/// Image.
		/// </summary>
		[DispId(1610940430)]
		stdole.IPictureDisp Picture {
			get;
			[param: In()]
			set;
		}
		
		[DispId(1610940432)]
		stdole.IPictureDisp Mask {
			get;
			[param: In()]
			set;
		}
	}
	
	/// <summary>
	/// A plain .NET interface, not ComImport. It carries the Click event, typed with the delegate
	/// above, which CommandBarButton inherits.
	/// </summary>
	public interface _CommandBarButtonEvents_Event {
		event _CommandBarButtonEvents_ClickEventHandler Click;
	}
	
	#endregion
}
