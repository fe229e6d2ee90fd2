/*
 * Declares marker attributes for Inspector display. One is a plain System.Attribute limited to
 * fields; the other four derive from PropertyAttribute, which is the type Unity matches custom
 * property drawers against. Two of them carry data for a drawer: pixel size limits for the colour
 * wheels and a colour for curve editing. The colour-grading settings structs tag their fields with
 * these attributes.
 */
using System;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// Inspector表示用のプロパティート用attribute
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Field
        )]
    public class RenderPropertyAttributeSettingsGroup : System.Attribute
    {
        /// <summary>
        /// Unlike the others, this derives from System.Attribute rather than PropertyAttribute, so
        /// Unity does not match a property drawer to it on its own.
        /// </summary>
        public RenderPropertyAttributeSettingsGroup()
        {
        }
    }

    /// <summary>
    /// 左側にインデントが設定されたプロパティート用attribute
    /// </summary>
    public class RenderPropertyAttributeIndentedGroup : PropertyAttribute
    {
        public RenderPropertyAttributeIndentedGroup()
        { }
    }
    
    /// <summary>
    /// Inspectorでのチャンネルミキサー制御用のプロパティート属性
    /// </summary>
    public class RenderPropertyAttributeChannelMixer : PropertyAttribute
    {
        public RenderPropertyAttributeChannelMixer()
        { }
    }
    
    /// <summary>
    /// Inspectorで３種類のカラーサークル制御用のプロパティート属性
    /// </summary>
    public class RenderPropertyAttributeColorWheelGroup : PropertyAttribute
    {
        /// <summary>
        /// サークルを表示するための最小領域
        /// </summary>
        public int m_minSizePerWheel = 60;

        /// <summary>
        /// サークルを表示するための最大領域
        /// </summary>
        public int m_maxSizePerWheel = 150;

        public RenderPropertyAttributeColorWheelGroup()
        {      
        }

        /// <summary>
        /// Nothing checks that the minimum is below the maximum. The parameterless constructor
        /// keeps 60 and 150.
        /// </summary>
        public RenderPropertyAttributeColorWheelGroup(int minSizePerWheel, int maxSizePerWheel)
        {
            m_minSizePerWheel = minSizePerWheel;
            m_maxSizePerWheel = maxSizePerWheel;
        }
    }
    
    /// <summary>
    /// カーブ編集制御用のプロパティート属性
    /// </summary>
    public class RenderPropertyAttributeCurve : PropertyAttribute
    {
        public Color m_color = Color.white;

        public RenderPropertyAttributeCurve()
        {
        }

        /// <summary>
        /// The four components go straight into Color. For example, (1,0,0,1) gives opaque red, and
        /// without arguments the colour stays white.
        /// </summary>
        public RenderPropertyAttributeCurve(float r, float g, float b, float a)
        {
            m_color = new Color(r, g, b, a);
        }
    }    
}
