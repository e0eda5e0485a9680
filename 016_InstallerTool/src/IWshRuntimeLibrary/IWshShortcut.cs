/*
 * Declares the COM interface of a Windows Script Host shortcut object, so that MakeShortcut can
 * cast the result of WshShell.CreateShortcut to it and set its properties. Each accessor has the
 * same DispId as its property and is bound to a native vtable entry rather than to managed code.
 * Strings are marshalled as BSTR. Member order follows the native vtable, and the _VtblGap
 * placeholders keep later members at their correct slots.
 */
namespace IWshRuntimeLibrary
{
  using Microsoft.CSharp.RuntimeBinder;
  using System;
  using System.ComponentModel;
  using System.Reflection;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport]
  [CompilerGenerated]
  [TypeIdentifier]
  [DefaultMember("FullName")]
  [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
  public interface IWshShortcut
  {
    /// <summary>
    /// FullName is the default member and is read-only. It gives the path of the shortcut file that
    /// Save writes.
    /// </summary>
    [DispId(0)]
    string FullName
    {
      [DispId(0)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }

    [DispId(1000)]
    string Arguments
    {
      [DispId(1000)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [DispId(1000)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }

    [DispId(1001)]
    string Description
    {
      [DispId(1001)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [DispId(1001)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }

    /// <summary>
    /// Reserves two vtable slots for the get and set pair of the property with DispId 1002, between
    /// Description and IconLocation. If any gap is removed or reordered, every later member moves
    /// to another slot and calls the wrong native method.
    /// </summary>
    void _VtblGap1_2();

    [DispId(1003)]
    string IconLocation
    {
      [DispId(1003)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [DispId(1003)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }

    /// <summary>
    /// Reserves one vtable slot, between IconLocation and TargetPath.
    /// </summary>
    void _VtblGap2_1();

    [DispId(1005)]
    string TargetPath
    {
      [DispId(1005)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [DispId(1005)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }

    /// <summary>
    /// WindowStyle is a plain int, with no marshalling attribute. MakeShortcut sets it to 1.
    /// </summary>
    [DispId(1006)]
    int WindowStyle
    {
      [DispId(1006)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      get;
      [DispId(1006)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [param: In]
      set;
    }

    [DispId(1007)]
    string WorkingDirectory
    {
      [DispId(1007)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [DispId(1007)]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }

    void _VtblGap3_1();

    /// <summary>
    /// Save writes the shortcut file to the path given to CreateShortcut. Any property set before
    /// this call exists only in memory until then.
    /// </summary>
    [DispId(2001)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void Save();
  }
}
