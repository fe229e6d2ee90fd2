/*
 * Field attribute that stores a method name, a button label and an argument list as read-only
 * data. AllowMultiple lets one field carry several of them.
 */
using System;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// 调用函数按钮属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public sealed class ButtonAttribute : PropertyAttribute
    {
        /// <summary>
        /// 函数名
        /// </summary>
        public string function { get; private set; }
        /// <summary>
        /// 显示在按钮上的字符串
        /// </summary>
        public string name { get; private set; }
        /// <summary>
        /// 参数列表
        /// </summary>
        public object[] parameters { get; private set; }

        /// <summary>
        /// With no extra arguments, params passes an empty array.
        /// </summary>
        public ButtonAttribute(string function, string name, params object[] parameters)
        {
            this.function = function;
            this.name = name;
            this.parameters = parameters;
        }
    }
}
