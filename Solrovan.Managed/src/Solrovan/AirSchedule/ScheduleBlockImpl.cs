/*
 * Wraps a native schedule block record, reading and writing its fields at fixed byte offsets from
 * the NativeBlock pointer and passing the rest to EngineGlobals calls. Elements are exposed
 * through EnumerableElements, whose ElementsEnumerator walks the native element chain from the
 * list header at offset 160 and follows the link at offset 673 of each element. InsertElement and
 * RemoveElement walk the same chain and match elements by the id at offset 718. ToManaged and
 * ToNative convert clone info between the native record and a managed copy. Every member
 * dereferences NativeBlock, so the wrapped pointer must stay valid while the object is used.
 */
namespace Solrovan.AirSchedule {
	using System;

	using Solrovan.ExtProperty;
	using Solrovan.Sys;
	using Solrovan;
	using System.Collections;
	using System.Collections.Generic;
	using System.Security;

	internal unsafe partial class ScheduleBlockImpl : NcNodeVC, IScheduleBlock, IScheduleBlockEditable
	{
		/// <summary>
		/// Each GetEnumerator call returns a fresh ElementsEnumerator, so several foreach loops
		/// over the same block run independently.
		/// </summary>
		public class EnumerableElements: IEnumerable
		{
			private ScheduleBlockImpl ScheduleBlock;
			public EnumerableElements (ScheduleBlockImpl cont)
			{
				ScheduleBlock = cont;
			}

			public System.Collections.IEnumerator GetEnumerator ()
			{
				return new ElementsEnumerator (ScheduleBlock);
			}
		}

		public class ElementsEnumerator: System.Collections.IEnumerator
		{
			/// <summary>
			/// Null means the enumerator is before the first element. Once the chain ends, it keeps
			/// pointing at the last element.
			/// </summary>
			unsafe private P_ELEM *CurrentElement;
			private ScheduleBlockImpl ScheduleBlock;

			unsafe public ElementsEnumerator (ScheduleBlockImpl sch_block)
			{				
				ScheduleBlock = sch_block;
				CurrentElement = null;
			}
				
			unsafe public object Current
			{
				// Each read builds a new MediaPElem wrapper, so two reads give two distinct
				// objects over the same native element. Reading throws before the first MoveNext
				// and after Reset.
				get { 
					if (CurrentElement != null)
						return new MediaPElem (CurrentElement, false); 
					else
						throw new FentetorException("No current block. Can't return Current property.");
				}
			}
			/// <summary>
			/// The first call, or the first after Reset, loads the chain head. Later calls follow
			/// the link at offset 673. On an empty block CurrentElement stays null, so each further
			/// call rereads the head and returns false. At the end of the chain CurrentElement
			/// stays on the last element and false is returned.
			/// </summary>
			unsafe public bool MoveNext ()
			{
				if (CurrentElement == null)
				{
					var nat_blk = ScheduleBlock.GetNativeBlock();
					// A null native block counts as an empty chain and is not dereferenced.
					CurrentElement = nat_blk != null ? EngineGlobals.GetElementHeadConst ((BlockHeaderList *)((byte *)nat_blk + 160)) : null; 
					if (CurrentElement == null)
						return false;
				}
				else
					if (EngineGlobals.RootElem ((NativeRecordFour *)((byte *)CurrentElement + 673)) != null)
					{
						CurrentElement = EngineGlobals.RootElem ((NativeRecordFour *)((byte *)CurrentElement + 673));
						return true;
					}
					else 
						return false;

				return true;
			}
			unsafe public void Reset ()
			{
				CurrentElement = null;
			}
		}

		private P_BLOCK *NativeBlock;
		private bool Delete;

		internal P_BLOCK *GetNativeBlock() {
			return NativeBlock;
		}

		unsafe public EBlockBehaviour BlockBehaviour { set { *(int *)((byte *)NativeBlock + 196) = (int)value; } }

		public unsafe int Type { 
			get { return *(int *)((byte *)NativeBlock + 544); }
			set { *(int *)((byte *)NativeBlock + 544) = value; } }

		public uint Flags { 
			get { return *(uint *)((byte *)NativeBlock + 508); }
			set { *(uint *)((byte *)NativeBlock + 508) = value; }
		}
		
		public uint RetrFlags { 
			get { return *(uint *)((byte *)NativeBlock + 524); }
			set { *(uint *)((byte *)NativeBlock + 524) = value; }
		}
		
		public int Time
		{
			get { return *(int *)((byte *)NativeBlock + 512); }
			set { *(int *)((byte *)NativeBlock + 512) = value; }
		}
		
		public int DeltaTimeMin
		{
			get { return *(int *)((byte *)NativeBlock + 516); }
			set { *(int *)((byte *)NativeBlock + 516) = value; }
		}
		
		public int DeltaTimeMax
		{
			get { return *(int *)((byte *)NativeBlock + 520); }
			set { *(int *)((byte *)NativeBlock + 520) = value; }
		}

		public int Size
		{
			get { return *(int *)((byte *)NativeBlock + 532); }
			set { *(int *)((byte *)NativeBlock + 532) = value; }
		}
		public int RealSize
		{
			get { return *(int *)((byte *)NativeBlock + 536); }
			set { *(int *)((byte *)NativeBlock + 536) = value; }
		}

		public unsafe string Name
		{
			get { return new string(EngineGlobals.GetItemChars((NativeStrings.ItemPointer *)EngineGlobals.GetBlockName(NativeBlock))); }
		}

		public unsafe string Comment
		{
			get { return new string(EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr *)((byte *)NativeBlock + 364))); }
		}

		public unsafe string Description
		{
			get { return new string(EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr *)((byte *)NativeBlock + 368))); }
		}

		/// <summary>
		/// FileName, ContentVersion and the edit methods pass the block pointer to the engine as a
		/// P_FILE.
		/// </summary>
		public unsafe string FileName
		{
			get { return new string(EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr *)EngineGlobals.GetFileLabel((P_FILE *)NativeBlock))); }
		}

		public unsafe int ContentVersion
		{
			get { return EngineGlobals.GetFileSaveVersion((P_FILE *)NativeBlock); }
		}

		public uint GlobalId
		{
			get { return *(uint *)((byte *)NativeBlock + 556); }
			set { *(uint *)((byte *)NativeBlock + 556) = value; }
		}

		public virtual IEnumerable Elements
		{ get { return new EnumerableElements (this);} }
		
		unsafe public void SaveTo(IValueContainer dst, ISerializeOptions options) {
			EngineGlobals.SaveBlock(NativeBlock, dst, options);
		}
		
		unsafe public void CancelEdit () {
			EngineGlobals.CancelFileEdit((P_FILE*)NativeBlock);
		}

		unsafe public void EndEdit () {
			EngineGlobals.EndFileEdit ((P_FILE *)NativeBlock, 0);
		}
	
		/// <summary>
		/// True when the engine reports an edit state above zero.
		/// </summary>
		unsafe public bool IsEdit () { return EngineGlobals.GetFileEditState((P_FILE *)NativeBlock) > 0 ; }
		
		/// <summary>
		/// Scans the whole chain, and any element whose id equals in_block_id aborts with
		/// FentetorException before anything is inserted. The loop does not stop at a match, so the
		/// insertion point is the last element whose id equals before_elem_id; when none matches,
		/// null is passed. elem must be a MediaPElem or the cast throws InvalidCastException.
		/// </summary>
		unsafe public void InsertElement (IMediaElem elem, uint before_elem_id, uint in_block_id) {
			P_ELEM* after_elem, elem_to_insert;
			MediaPElem el;
			
			elem_to_insert = null;
			
			after_elem = EngineGlobals.GetElementHeadConst ((BlockHeaderList *)((byte *)NativeBlock + 160));

			while (after_elem != null)
			{
				if (*(uint *)((byte *)after_elem + 718) == in_block_id)
					throw new FentetorException ("Cannot insert new media elem into block using existing elem ID");
				
				if (*(uint *)((byte *)after_elem + 718) == before_elem_id)
					elem_to_insert = after_elem;
				
				after_elem = EngineGlobals.RootElem ((NativeRecordFour *)((byte *)after_elem + 673));
			}
			
			el = (MediaPElem)elem;
			EngineGlobals.InsertBlockElement (NativeBlock, el.GetPElem(), elem_to_insert);			
		}
		
		/// <summary>
		/// Stops at the first element whose id equals mediaElemId and passes it, with the chain
		/// header, to FindPrevElement. When no id matches, the chain is walked to its end and
		/// nothing is called.
		/// </summary>
		unsafe public void RemoveElement (uint mediaElemId) {
			P_ELEM* elem_to_remove;
			
			elem_to_remove = EngineGlobals.GetElementHeadConst ((BlockHeaderList *)((byte *)NativeBlock + 160));

			while (elem_to_remove != null)
			{
				if (*(uint *)((byte *)elem_to_remove + 718) == mediaElemId)
				{
					EngineGlobals.FindPrevElement ((BlockHeaderList *)((byte *)NativeBlock + 160), elem_to_remove);
					break;
				}

				elem_to_remove = EngineGlobals.RootElem ((NativeRecordFour *)((byte *)elem_to_remove + 673));
			}
		}


	    /// <summary>
	    /// Copies the record into a new BlockCloneInfo: a byte at 0 read as true when non-zero, a
	    /// uint at 4, a ulong at 8 and a uint at 16.
	    /// </summary>
	    public static unsafe IBlockCloneInfo ToManaged ( BLK_CLONE_INFO  *src)
	    {
	    	IBlockCloneInfo dst = new D3API.Common.BlockCloneInfo (
			    *(byte *)src != 0,
			    *(uint *)((byte *)src + 4),
			    *(ulong *)((byte *)src + 8),
			    *(uint *)((byte *)src + 16) );

			return dst;
	    }


	    /// <summary>
	    /// Writes back the same layout that ToManaged reads. src must be non-null.
	    /// </summary>
	    public static unsafe void ToNative (IBlockCloneInfo src,  BLK_CLONE_INFO  *dst)
	    {
			*(bool *)dst = src.Active;
			*(uint *)((byte *)dst + 4) = src.DbId;
			*(ulong *)((byte *)dst + 8) = src.DbTimestamp;
			*(uint *)((byte *)dst + 16) = src.RepeaterCrc;
	    }

		/// <summary>
		/// The getter returns a detached copy, so changes to it reach the native block only when
		/// the object is assigned back through the setter.
		/// </summary>
		unsafe public IBlockCloneInfo CloneInfo
		{
			get { return ToManaged((BLK_CLONE_INFO *)((byte *)NativeBlock + 248)); }
			set { ToNative (value, (BLK_CLONE_INFO *)((byte *)NativeBlock + 248)); }
		}

		#region IDisposable Support

		/// <summary>
		/// The finally blocks make base disposal run even when the release step throws.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose (bool disposing)
		{
            if (disposing)
			{
				try
				{
					ReleaseOnDispose();
				}
				finally
				{					
					base.Dispose(true);
				}
			}
			else
				try
				{
					ReleaseOnFinalize();
				}
				finally
				{					
					base.Dispose(false);
				}
        }
		#endregion

	}
}
