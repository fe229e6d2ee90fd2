// Stand-in for the Unity engine's ComputeShader and ComputeBuffer: kernels by name; no GPU work.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ComputeShader : Object
	{
		readonly List<string> m_kernels = new List<string>();

		/// <summary>
		/// Any name is accepted and gets the next index, whereas Unity reports an error for a
		/// kernel the shader lacks.
		/// </summary>
		public int FindKernel(string name)
		{
			if (!m_kernels.Contains(name))
			{
				m_kernels.Add(name);
			}
			return m_kernels.IndexOf(name);
		}

		public void SetBuffer(int kernelIndex, string name, ComputeBuffer buffer)
		{
		}

		public void SetTexture(int kernelIndex, string name, Texture texture)
		{
		}

		public void Dispatch(int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ)
		{
		}
	}

	public class ComputeBuffer
	{
		public ComputeBuffer(int count, int stride)
		{
		}

		public void SetData(Array data)
		{
		}

		public void Release()
		{
		}
	}
}
