/*
 * Plain data holders for queued tests: a class container groups optional initialize and cleanup
 * actions with a FIFO queue of method containers, each wrapping one parameterless test action.
 */
using System;
using System.Collections.Generic;

namespace Solrovan
{
	public class TestClassContainer
	{	
		public readonly string Name;

		public Action ClassInitializeMethod;
		public Action ClassCleanupMethod;
		public readonly Queue<TestMethodContainer> Methods = new Queue<TestMethodContainer>();

		public TestClassContainer(string name)
		{
			Name = name;
		}
	}

	public class TestMethodContainer
	{
		public readonly string Name;

		public string Info;
		public bool IsUseUIThread;
		public Action TestMethod;

		public TestMethodContainer(string name, string info)
		{
			Name = name;
			Info = info;
			IsUseUIThread = true;
		}
	}
}
