// 替身: Windows Script Host 的互操作库 IWshRuntimeLibrary, 没有包源提供它。
// 只有 更改快捷方式 调用的成员, 每个都以后期绑定交给系统的 WScript.Shell 对象, 在 Windows 上快捷方式是真的写出来的。
using System;
using System.Reflection;
namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Unlike the interop library, whose shortcut properties can also be read, this stub's
    /// TargetPath and WorkingDirectory are set-only.
    /// </summary>
    public class WshShell
    {
        private readonly object 对象 = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell", true));
        public object CreateShortcut(string PathLink)
        {
            return new IWshShortcut(对象.GetType().InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, 对象, new object[] { PathLink }));
        }
    }
    public class IWshShortcut
    {
        private readonly object 对象;
        internal IWshShortcut(object 快捷方式)
        {
            对象 = 快捷方式;
        }
        public string TargetPath
        {
            set { 对象.GetType().InvokeMember("TargetPath", BindingFlags.SetProperty, null, 对象, new object[] { value }); }
        }
        public string WorkingDirectory
        {
            set { 对象.GetType().InvokeMember("WorkingDirectory", BindingFlags.SetProperty, null, 对象, new object[] { value }); }
        }
        public void Save()
        {
            对象.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, 对象, null);
        }
    }
}
