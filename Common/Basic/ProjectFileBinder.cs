using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;

namespace Basic
{
    /// <summary>
    /// Limits what a device (.dev) or diagram (.ctrl) file can hold to the types these files are
    /// written with: those of this library and of the diagram library, and the framework types they
    /// contain. Any other type stops the read with a SerializationException.
    /// </summary>
    public sealed class ProjectFileBinder : SerializationBinder
    {
        private static readonly Type[] frameworkTypes = { typeof(ArrayList), typeof(List<DeviceManage>), typeof(List<Variable>),
            typeof(TypeCode), typeof(Point), typeof(Rectangle), typeof(Color), typeof(int) };
        private static readonly Assembly[] projectAssemblies = { typeof(DeviceManage).Assembly, typeof(iScadaFBD.ObjList).Assembly };

        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type t in frameworkTypes)
            {
                if (t.FullName == typeName)
                    return t;
            }
            string name = new AssemblyName(assemblyName).Name;
            foreach (Assembly a in projectAssemblies)
            {
                Type t = a.GetName().Name == name ? a.GetType(typeName) : null;
                if (t != null)
                    return t;
            }
            throw new SerializationException("不允许的类型: " + typeName);
        }
    }
}
