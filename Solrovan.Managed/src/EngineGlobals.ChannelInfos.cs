/*
 * Connects native structures to managed objects and supplies C++-style lifetime helpers for them.
 * Managed devices and progress callbacks are held through GCHandles whose 32-bit value sits in the
 * first word of a native slot: a Create method must fill the slot before any Assign, Get or Free
 * call, and FreeHandle must release it. Every Destroy helper runs one cleanup call, frees the
 * memory only when bit 0 of flags is set, and returns the same pointer. Allocator helpers forward
 * allocation, construction and deallocation of fixed-size element arrays. The rest read fields at
 * fixed byte offsets in window, property-page and progress structures and forward to Win32 calls
 * or managed interfaces.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using DJinFS;
using NativeStrings;
using NMedia;
using Solrovan.Plugins;

internal partial class EngineGlobals
{
  internal static unsafe IAtlStringMgr* GetStringManager()
  {
	  IAtlStringMgr* manager = AfxGetStringManager();
	  return manager;
  }

  /// <summary>
  /// Releases the handle held by self, then frees self only when bit 0 of flags is set; with flags
  /// 0 only the release runs and the memory stays with the caller. The pointer is returned in both
  /// cases.
  /// </summary>
  internal static unsafe void* DestroyAcv(acv* self, uint flags)
  {
	  FreeGcHandleValue(self);
	  if ((flags & 1U) != 0U)
		  delete((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

  /// <summary>
  /// Gives self the same target as r by changing self's existing handle in place, with no new
  /// allocation. Self must already hold an allocated handle, because converting a zero word to a
  /// GCHandle throws InvalidOperationException.
  /// </summary>
  internal static unsafe acv* AssignHandleTarget(acv* self, acv* r)
  {
	  object target = GetGcHandleValue(r);
	  IntPtr handlePtr = new IntPtr(*(int*) self);
	  GCHandle gcHandle = (GCHandle) handlePtr;
	  gcHandle.Target = target;
	  return self;
  }

  internal static void InitializeDjk()
  {
	  djk = InitializeManagedHost();
  }

  /// <summary>
  /// The Bounds at byte offset 4 is copied first, because xjz then reads that freshly copied field
  /// to set the string part of self.
  /// </summary>
  internal static unsafe UStr* CopyStringValue(UStr* self, Bounds* strw)
  {
	  xiz((Bounds*) ((nint) self + 4), strw);
	  xiu((AnsiString*) self, xjz((ItemPointer*) ((nint) self + 4)));
	  return self;
  }

  /// <summary>
  /// Copies the Value at byte offset 4 and the Bounds at byte offset 48 from other into self, field
  /// by field, and returns self.
  /// </summary>
  internal static unsafe ExpressionI64* CopyExpression(ExpressionI64* self, ExpressionI64* other)
  {
	  xjv((Value*) ((nint) self + 4), (Value*) ((nint) other + 4));
	  xiz((Bounds*) ((nint) self + 48), (Bounds*) ((nint) other + 48));
	  return self;
  }

  internal static unsafe void* DestroyExpression(ExpressionI64* self, uint flags)
  {
	  msw(self);
	  if ((flags & 1U) != 0U)
		  delete((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

  /// <summary>
  /// Like InitializeDjk, ReinitializeDjk, SetupDjk and LoadDjk, this replaces djk with a new result
  /// from InitializeManagedHost each time it is called.
  /// </summary>
  internal static void ResetDjk()
  {
	  djk = InitializeManagedHost();
  }

  internal static unsafe void DisposeMediaFormat(CONST_MEDIA_FORMAT_PTR* self)
  {
	  xlh((Std.NodeList*) self);
  }

  internal static unsafe void* DestroyMediaBuffer(MediaSource* self, uint flags)
  {
	  xkx(self);
	  if ((flags & 1U) != 0U)
		  delete((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

  [SpecialName]
  internal static unsafe CONST_MEDIA_FORMAT_PTR* AssignMediaFormat(CONST_MEDIA_FORMAT_PTR* self, CONST_MEDIA_FORMAT_PTR* other)
  {
	  // Self is treated as a node list, so assigning a media format is a copy-assignment of that
	  // list.
	  CopyAssignNodeList((Std.NodeList*) self, (Std.NodeList*) other);
	  return self;
  }

  /// <summary>
  /// Runs ReleaseSndProcHelper first, which frees the device handle and zeroes its word, and frees
  /// the helper itself only when bit 0 of flags is set.
  /// </summary>
  internal static unsafe void* DestroySndProcHelper(Solrovan.SolrovanMedia.DmDeviceSndProcHelper* self, uint flags)
  {
	  ReleaseSndProcHelper(self);
	  if ((flags & 1U) != 0U)
		  delete((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

  internal static unsafe void ReleaseSndProcHelper(Solrovan.SolrovanMedia.DmDeviceSndProcHelper* self)
  {
	  FreeHandle((NativeWord4*) self);
  }

  /// <summary>
  /// The bool is marshalled as a single byte. The device's SndProc decides the result.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ProcessSample(MEDIA_SAMPLE* ms, uint userData)
  {
	  // userData carries the helper's address as a 32-bit value. The first word of that helper is
	  // the GCHandle slot that GetDevice reads to reach the DmDeviceImpl.
	  Solrovan.SolrovanMedia.DmDeviceSndProcHelper* helper = (Solrovan.SolrovanMedia.DmDeviceSndProcHelper*) userData;
	  return GetDevice((NativeWord4*) helper).SndProc(ms);
  }

  internal static unsafe void* DestroySoundFileRef(CSoundFileRef* self, uint flags)
  {
	  xmc(self);
	  if ((flags & 1U) != 0U)
		  delete((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

  internal static unsafe void* DestroyStreamBuffer(Std.agt* self, uint flags)
  {
	  xlt(self);
	  if ((flags & 1U) != 0U)
		  delete((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

   internal static unsafe ProgressCallbackSlot* CreateProgressHandle(ProgressCallbackSlot* self, Solrovan.Actions.IProgressCallback t)
  {
	  // The new handle keeps t reachable until FreeHandle is called on this slot, and only its
	  // 32-bit value is stored in the slot's first word.
	  IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
	  *(int*) self = handle.ToInt32();
	  return self;
  }

  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal static unsafe NativeWord4* CreateEmptyHandle(NativeWord4* self)
  {
	  // Allocates a handle whose target is null. AssignDeviceHandle can later set its target
	  // without allocating again.
	  IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
	  *(int*) self = handle.ToInt32();
	  return self;
  }

  internal static unsafe NativeWord4* CreateDeviceHandle(NativeWord4* self, Solrovan.SolrovanMedia.DmDeviceImpl t)
  {
	  IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(t));
	  *(int*) self = handle.ToInt32();
	  return self;
  }

  [SpecialName]
  internal static unsafe NativeWord4* CopyHandle(NativeWord4* self, NativeWord4* r)
  {
	  IntPtr sourcePtr = new IntPtr(*(int*) r);
	  GCHandle gcHandle = (GCHandle) sourcePtr;
	  IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(gcHandle.Target));
	  *(int*) self = handle.ToInt32();
	  return self;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeHandle(NativeWord4* self)
  {
	  IntPtr handlePtr = new IntPtr(*(int*) self);
	  ((GCHandle) handlePtr).Free();
	  *(int*) self = 0;
  }

  /// <summary>
  /// Reuses self's existing handle and only swaps its target to r's device. Self therefore keeps
  /// one allocation and needs no new FreeHandle.
  /// </summary>
  internal static unsafe NativeWord4* AssignDeviceHandle(NativeWord4* self, NativeWord4* r)
  {
	  Solrovan.SolrovanMedia.DmDeviceImpl dmDeviceImpl = ResolveDevice(r);
	  IntPtr handlePtr = new IntPtr(*(int*) self);
	  GCHandle gcHandle = (GCHandle) handlePtr;
	  gcHandle.Target = (object) dmDeviceImpl;
	  return self;
  }

  [SecuritySafeCritical]
  internal static unsafe Solrovan.SolrovanMedia.DmDeviceImpl GetDevice(NativeWord4* self)
  {
	  IntPtr handlePtr = new IntPtr(*(int*) self);
	  return (Solrovan.SolrovanMedia.DmDeviceImpl) ((GCHandle) handlePtr).Target;
  }

  internal static unsafe void* DestroyBuffer(ahi* self, uint flags)
  {
	  xlo(self);
	  if ((flags & 1U) != 0U)
		  delete((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

  internal static unsafe void* DestroyQueue(ahh* self, uint flags)
  {
	  xlr(self);
	  if ((flags & 1U) != 0U)
		  delete((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

  internal static unsafe void ReleaseAkk(Std.akk* self)
  {
	  ReleaseAkn((Std.akn*) self);
  }

  internal static unsafe void ReleaseAkm(Std.akm* self)
  {
	  ReleaseAkp((Std.akp*) self);
  }

  internal static unsafe void ReleaseAkn(Std.akn* self)
  {
	  ozh((Std.all*) self);
  }

  internal static unsafe void ReleaseAkp(Std.akp* self)
  {
	  ozq((Std.alv*) self);
  }

  /// <summary>
  /// Forwards to DeallocateSegment, which deletes _Ptr. The count is not used to size the release.
  /// </summary>
  internal static unsafe void DeallocateBuffer(Std.akz* self, AnsiString* _Ptr, uint _Count)
  {
	  DeallocateSegment((Std.mx*) self, _Ptr, _Count);
  }

  [SecuritySafeCritical]
	internal static unsafe Solrovan.SolrovanMedia.DmDeviceImpl ResolveDevice(NativeWord4* self)
  {
	  IntPtr handlePtr = new IntPtr(*(int*) self);
	  return (Solrovan.SolrovanMedia.DmDeviceImpl) ((GCHandle) handlePtr).Target;
  }

  internal static unsafe void DeallocateSegment(Std.mx* self, AnsiString* _Ptr, uint unused)
  {
	  delete((void*) _Ptr);
  }

  /// <summary>
  /// Like the other Release and Get allocator helpers, this changes no state. It only converts the
  /// pointer to its base view and returns self.
  /// </summary>
  internal static unsafe Std.akz* ReleaseAllocator(Std.akz* self)
  {
	  GetBaseAllocator((Std.mx*) self);
	  return self;
  }

  internal static unsafe AnsiString* AllocateBuffer(Std.akz* self, uint _Count)
  {
	  return AllocateRaw((Std.mx*) self, _Count);
  }

  internal static unsafe Std.alm* ClearList(Std.alm* self)
  {
	  GetSelfAllocator((Std.amz*) self);
	  return self;
  }

  internal static unsafe Std.alm* AssignList(Std.alm* self, Std.amz* _Right)
  {
	  AssignAllocator((Std.amz*) self, _Right);
	  return self;
  }

  /// <summary>
  /// Calls MoveAssignAllocator with the arguments swapped, which in turn calls AssignAllocator.
  /// AssignAllocator has an empty body, so the whole chain leaves both allocators unchanged.
  /// </summary>
  internal static unsafe Std.amz* MoveAllocator(Std.amz* self, Std.amz* _Al)
  {
	  MoveAssignAllocator(_Al, self);
	  return self;
  }

  internal static unsafe Std.anq* GetAllocatorRef(Std.anq* self)
  {
	  return self;
  }

  internal static unsafe Std.mx* GetBaseAllocator(Std.mx* self)
  {
	  return self;
  }

  internal static unsafe AnsiString* AllocateRaw(Std.mx* self, uint _Count)
  {
	  // The hint is ignored. The size limit and null-on-failure rules are applied in
	  // AllocateGrArray.
	  return AllocateGrArray(_Count, null);
  }

  internal static unsafe uint GetMaxSize(Std.akz* self)
  {
	  return GetMaxAllocation((Std.mx*) self);
  }

  internal static unsafe void DeallocateList(Std.alm* self, Std.amy* _Ptr, uint _Count)
  {
	  DeallocateBlocks((Std.amz*) self, _Ptr, _Count);
  }

  internal static unsafe Std.amz* MoveAssignAllocator(Std.amz* self, Std.amz* other)
  {
	  AssignAllocator(other, self);
	  return other;
  }

  internal static unsafe Std.amz* GetSelfAllocator(Std.amz* self)
  {
	  return self;
  }

  [SpecialName]
  internal static unsafe Std.amz* AssignAllocator(Std.amz* self, Std.amz* other)
  {
	  return self;
  }

  internal static unsafe Std.anj* ReleaseVector(Std.anj* self)
  {
	  ResetAooAllocator((Std.aoo*) self);
	  return self;
  }

  internal static unsafe void DeallocateVector(Std.anj* self, Std.ank* _Ptr, uint _Count)
  {
	  DeallocateAnk((Std.aoo*) self, _Ptr, _Count);
  }

  internal static unsafe Std.ans* ReleaseChannelAllocator(Std.ans* self)
  {
	  GetAllocatorRef((Std.anq*) self);
	  return self;
  }

  internal static unsafe void DeallocateChannelInfos(Std.ans* self, RETR_CHAN_INFO** _Ptr, uint _Count)
  {
	  DeallocateInfoPointers((Std.anq*) self, _Ptr, _Count);
  }

  internal static unsafe uint GetMaxAllocation(Std.mx* _Al)
  {
	  return GetMaxAllocCount(_Al);
  }

  internal static unsafe void DeallocateBlocks(Std.amz* self, Std.amy* _Ptr, uint unused)
  {
	  delete((void*) _Ptr);
  }

  internal static unsafe Std.aoo* ResetAooAllocator(Std.aoo* self)
  {
	  return self;
  }

  internal static unsafe void DeallocateAnk(Std.aoo* self, Std.ank* _Ptr, uint unused)
  {
	  delete((void*) _Ptr);
  }

  internal static unsafe void DeallocateInfoPointers(Std.anq* self, RETR_CHAN_INFO** _Ptr, uint unused)
  {
	  delete((void*) _Ptr);
  }

  internal static unsafe RETR_CHAN_INFO** AllocateInfoPointers(Std.ans* self, uint _Count)
  {
	  return AllocateInfoArray((Std.anq*) self, _Count);
  }

  internal static unsafe uint GetInfoMaxSize(Std.ans* self)
  {
	  return GetInfoMaxCount((Std.anq*) self);
  }

  internal static unsafe uint GetMaxAllocCount(Std.mx* self)
  {
	  // Is the same bound that AllocateGrArray checks. 1073741823 elements of 4 bytes is
	  // 4294967292 bytes, the largest 4-byte multiple that fits in a uint.
	  return 1073741823U;
  }

  internal static unsafe RETR_CHAN_INFO** AllocateInfoArray(Std.anq* self, uint _Count)
  {
	  return AllocateChanInfoArray(_Count, null);
  }

  internal static unsafe uint GetInfoMaxCount(Std.anq* _Al)
  {
	  return GetInfoCapacityLimit(_Al);
  }

  internal static unsafe Std.amy* AllocateAmyArray(Std.alm* self, uint _Count)
  {
	  return AllocateAmyBlock((Std.amz*) self, _Count);
  }

  /// <summary>
  /// Matches the count limit in AllocateChanInfoArray, so 1073741823 pointers of 4 bytes stay
  /// within 32-bit sizes.
  /// </summary>
  internal static unsafe uint GetInfoCapacityLimit(Std.anq* self)
  {
	  return 1073741823U;
  }

  internal static unsafe Std.amy* AllocateAmyBlock(Std.amz* self, uint _Count)
  {
	  return AllocateAmyStorage(_Count, null);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool AreAllocatorsEqual(Std.akz* _Left, Std.akz* _Right)
  {
	  return !mzn(_Left, _Right);
  }

  /// <summary>
  /// The tag only chooses the element-by-element path in CopyRangeNonscalar. Its value carries no
  /// data.
  /// </summary>
  internal static unsafe AnsiString* CopyRange(AnsiString* _First, AnsiString* _Last, AnsiString* _Dest)
  {
	  return CopyRangeNonscalar(_First, _Last, _Dest, GetNonscalarIteratorTag(_First, _Dest));
  }

  internal static unsafe Std.alk* GetAllocatorBase(Std.alk* self, Std.amz* unused)
  {
	  return self;
  }

  internal static unsafe void DestroyRange(AnsiString* _First, AnsiString* _Last, Std.akz* _Al)
  {
	  DestroyRangeNonscalar(_First, _Last, _Al, GetNonscalarIteratorTag(_First, _Last));
  }

  internal static unsafe ADEV_INFO** GetAdevInfoPointer(ADEV_INFO** _Arg)
  {
	  return _Arg;
  }

  internal static unsafe RETR_CHAN_INFO** GetChanInfoPointer(RETR_CHAN_INFO** _Arg)
  {
	  return _Arg;
  }

  internal static unsafe Std.aiz* GetAizPointer(Std.aiz* _Arg)
  {
	  return _Arg;
  }

  internal static unsafe RETR_CHAN_INFO** GetChanInfoValue(RETR_CHAN_INFO** _Val)
  {
	  return _Val;
  }

  /// <summary>
  /// Passes _Val through the forwarding identity and lets naj construct the pointer at _Ptr.
  /// </summary>
  internal static unsafe void ConstructChanInfos(Std.ans* self, RETR_CHAN_INFO** _Ptr, RETR_CHAN_INFO** _Val)
  {
	  ConstructChanInfoPointer((Std.anq*) self, _Ptr, ForwardChanInfoPointer(_Val));
  }

  internal static unsafe void CopyConstructChanInfos(Std.ans* self, RETR_CHAN_INFO** _Ptr, RETR_CHAN_INFO** _Val)
  {
	  CopyConstructChanInfoPointer((Std.anq*) self, _Ptr, ForwardChanInfoSource(_Val));
  }

  internal static unsafe GAIN_ELEM** GetGainElemPointer(GAIN_ELEM** _Arg)
  {
	  return _Arg;
  }

  internal static unsafe PIX_GAIN_ELEM** GetPixGainElemPointer(PIX_GAIN_ELEM** _Arg)
  {
	  return _Arg;
  }

  internal static unsafe PH_ATTRIB** GetPhAttribPointer(PH_ATTRIB** _Arg)
  {
	  return _Arg;
  }

  internal static unsafe Std.amy** GetAmyPointer(Std.amy** _Val)
  {
	  return _Val;
  }

  internal static unsafe void DeallocateAmyPointer(Std.alm* self, Std.amy** _Ptr)
  {
	  DeallocateAmyPointers((Std.amz*) self, _Ptr);
  }

  internal static unsafe Std.ank** GetAnkPointer(Std.ank** _Val)
  {
	  return _Val;
  }

  internal static unsafe void DeallocateAnkPointer(Std.anj* self, Std.ank** _Ptr)
  {
	  DeallocateAnkPointers((Std.aoo*) self, _Ptr);
  }

  internal static unsafe AnsiString* AllocateGrArray(uint _Count, AnsiString* hint)
  {
	  void* voidPtr;
	  if (_Count == 0)
		  voidPtr = (void*) 0;
	  else if (_Count > 1073741823)
	  {
		  xjo();
		  voidPtr = (void*) 0;
	  }
	  else
	  {
		  void* obj = (void*) @new(_Count * 4);
		  if (obj == null)
		  {
			  xjo();
			  voidPtr = (void*) 0;
		  }
		  else
			  voidPtr = obj;
	  }
	  return (AnsiString*) voidPtr;
  }

  internal static unsafe Bounds* GetFbPointer(Bounds* _Val)
  {
	  return _Val;
  }

  internal static unsafe void DeallocateFbPointer(Std.alm* self, Bounds* _Ptr)
  {
	  DeallocateFbPointers((Std.amz*) self, _Ptr);
  }

  internal static unsafe Std.aop* GetAopPointer(Std.aop* _Val)
  {
	  return _Val;
  }

  internal static unsafe void DeallocateAopPointer(Std.anj* self, Std.aop* _Ptr)
  {
	  DeallocateAopPointers((Std.aoo*) self, _Ptr);
  }

  internal static unsafe void DestroyChanInfoRange(RETR_CHAN_INFO** _First, RETR_CHAN_INFO** _Last, Std.ans* _Al)
  {
	  DestroyChanInfoRangeScalar(_First, _Last, _Al, GetScalarIteratorTag(_First, _Last));
  }

  internal static unsafe void ConstructAmyPointers(Std.alm* self, Std.amy** _Ptr, Std.amy** _Val)
  {
	  ConstructAmyPointersCopy((Std.amz*) self, _Ptr, ForwardAmyPointer(_Val));
  }

  internal static unsafe RETR_CHAN_INFO** AllocateChanInfoArray(uint _Count, RETR_CHAN_INFO** hint)
  {
	  void* voidPtr;
	  if (_Count == 0)
		  voidPtr = (void*) 0;
	  else if (_Count > 1073741823)
	  {
		  xjo();
		  voidPtr = (void*) 0;
	  }
	  else
	  {
		  void* obj = (void*) @new(_Count * 4);
		  if (obj == null)
		  {
			  xjo();
			  voidPtr = (void*) 0;
		  }
		  else
			  voidPtr = obj;
	  }
	  return (RETR_CHAN_INFO**) voidPtr;
  }

  /// <summary>
  /// Elements here are 20 bytes. The limit 214748364 times 20 is 4294967280 bytes, which still fits
  /// in a uint, while one more element would exceed 32 bits.
  /// </summary>
  internal static unsafe Std.amy* AllocateAmyStorage(uint _Count, Std.amy* hint)
  {
	  void* voidPtr;
	  if (_Count == 0)
		  voidPtr = (void*) 0;
	  else if (214748364 < _Count)
	  {
		  xjo();
		  voidPtr = (void*) 0;
	  }
	  else
	  {
		  void* obj = (void*) @new(_Count * 20);
		  if (obj == null)
		  {
			  xjo();
			  voidPtr = (void*) 0;
		  }
		  else
			  voidPtr = obj;
	  }
	  return (Std.amy*) voidPtr;
  }

  internal static unsafe Std._Nonscalar_ptr_iterator_tag
	  GetNonscalarIteratorTag(
	  AnsiString* first,
	  AnsiString* second)
  {
	  Std._Nonscalar_ptr_iterator_tag nonscalarPtrIteratorTag = default(Std._Nonscalar_ptr_iterator_tag);
	  return nonscalarPtrIteratorTag;
  }

  internal static unsafe AnsiString* CopyRangeNonscalar(
	  AnsiString* _First,
	  AnsiString* _Last,
	  AnsiString* _Dest,
	  Std._Nonscalar_ptr_iterator_tag tag)
  {
	  // Copies one 4-byte element at a time with xiu and advances both cursors. Example: three
	  // elements move _Dest forward by 12 bytes, and that end position is returned.
	  while (_First != _Last)
	  {
		  xiu(_Dest, _First);
		  _Dest = (AnsiString*) ((nint) _Dest + 4);
		  _First = (AnsiString*) ((nint) _First + 4);
	  }
	  return _Dest;
  }

  internal static unsafe void DestroyRangeNonscalar(
	  AnsiString* _First,
	  AnsiString* _Last,
	  Std.akz* _Al,
	  Std._Nonscalar_ptr_iterator_tag tag)
  {
	  // Each 4-byte element goes through ConstructElement, which ends in ReleaseOptionallyFree
	  // with flags 0. Each element is cleaned up but its memory is not deleted here.
	  while (_First != _Last)
	  {
		  ConstructElement(_Al, _First);
		  _First = (AnsiString*) ((nint) _First + 4);
	  }
  }

  internal static unsafe RETR_CHAN_INFO** ForwardChanInfoPointer(RETR_CHAN_INFO** _Arg)
  {
	  return _Arg;
  }

  internal static unsafe void ConstructChanInfoPointer(Std.anq* _Al, RETR_CHAN_INFO** _Ptr, RETR_CHAN_INFO** source)
  {
	  naj(_Al, _Ptr, ForwardChanInfoPointer(source));
  }

  internal static unsafe RETR_CHAN_INFO** ForwardChanInfoSource(RETR_CHAN_INFO** _Arg)
  {
	  return _Arg;
  }

  internal static unsafe void CopyConstructChanInfoPointer(Std.anq* _Al, RETR_CHAN_INFO** _Ptr, RETR_CHAN_INFO** source)
  {
	  ConstructChanInfoValue(_Al, _Ptr, ForwardChanInfoSource(source));
  }

  internal static unsafe void DeallocateAmyPointers(Std.amz* _Al, Std.amy** _Ptr)
  {
	  ReleaseAmyNoOp(_Al, _Ptr);
  }

  internal static unsafe void DeallocateAnkPointers(Std.aoo* _Al, Std.ank** _Ptr)
  {
	  ReleaseAnkNoOp(_Al, _Ptr);
  }

  internal static unsafe void DeallocateFbPointers(Std.amz* _Al, Bounds* _Ptr)
  {
	  ReleaseFbAllocation(_Al, _Ptr);
  }

  internal static unsafe void DeallocateAopPointers(Std.aoo* _Al, Std.aop* _Ptr)
  {
	  ReleaseAopAllocation(_Al, _Ptr);
  }

  internal static unsafe Std._Scalar_ptr_iterator_tag
	  GetScalarIteratorTag(
	  RETR_CHAN_INFO** first,
	  RETR_CHAN_INFO** last)
  {
	  Std._Scalar_ptr_iterator_tag tag = new Std._Scalar_ptr_iterator_tag();
	  return tag;
  }

  /// <summary>
  /// The body is empty, so destroying a range of channel-info pointers leaves the pointed-to
  /// objects and the storage untouched.
  /// </summary>
  internal static unsafe void DestroyChanInfoRangeScalar(
	  RETR_CHAN_INFO** _First,
	  RETR_CHAN_INFO** _Last,
	  Std.ans* _Al,
	  Std._Scalar_ptr_iterator_tag tag)
  {
  }

  internal static unsafe Std.amy** ForwardAmyPointer(Std.amy** _Arg)
  {
	  return _Arg;
  }

  internal static unsafe void ConstructAmyPointersCopy(Std.amz* _Al, Std.amy** _Ptr, Std.amy** source)
  {
	  naq(_Al, _Ptr, ForwardAmyPointer(source));
  }

  [SpecialName]
  internal static unsafe Std.mx* AssignBaseAllocator(Std.mx* self, Std.mx* other)
  {
	  return self;
  }

  [SpecialName]
  internal static unsafe Std.aoo* AssignAooAllocator(Std.aoo* self, Std.aoo* other)
  {
	  return self;
  }

  /// <summary>
  /// Writes the 32-bit pointer value read from _Val into the slot returned by PlacementNew at _Ptr.
  /// Nothing is written when that slot is null.
  /// </summary>
  internal static unsafe void ConstructChanInfoValue(Std.anq* self, RETR_CHAN_INFO** _Ptr, RETR_CHAN_INFO** _Val)
  {
	  RETR_CHAN_INFO** voidPtr = (RETR_CHAN_INFO**) PlacementNew(4U, (void*) _Ptr);
	  RETR_CHAN_INFO** constructed;
	  if (voidPtr != null)
	  {
		  *(int*) voidPtr = *(int*) _Val;
		  constructed = voidPtr;
	  }
	  else
		  constructed = (RETR_CHAN_INFO**) 0;
  }

  internal static unsafe void DisposeRefCountedAox(Std.aox* self)
  {
	  mfg((Std._Ref_count_base*) self);
  }

  internal static unsafe void DisposeRefCountedBlock(Std.aoz* self)
  {
	  mfg((Std._Ref_count_base*) self);
  }

  /// <summary>
  /// Returns true for any two allocators, so memory from one can be released through the other.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool AreAllocatorsEquivalent(Std.mx* left, Std.mx* right)
  {
	  return true;
  }

  internal static unsafe AnsiString* GetSourcePointer(AnsiString* _Src)
  {
	  return _Src;
  }

  /// <summary>
  /// Stores the address as a 32-bit value in the first word of _Dest, so it relies on pointers
  /// being 4 bytes wide.
  /// </summary>
  internal static unsafe AnsiString** StorePointer(AnsiString** _Dest, AnsiString* _Src)
  {
	  *(int*) _Dest = (int) _Src;
	  return _Dest;
  }

  internal static unsafe void ConstructElement(Std.akz* self, AnsiString* _Ptr)
  {
	  ReleaseSegment((Std.mx*) self, _Ptr);
  }

  internal static unsafe void ReleaseAmyNoOp(Std.amz* self, Std.amy** _Ptr)
  {
  }

  internal static unsafe void ReleaseAnkNoOp(Std.aoo* self, Std.ank** _Ptr)
  {
  }

  /// <summary>
  /// Passes flags 0, so the wide-string cleanup runs but the element's memory is not deleted, as
  /// deallocation of the block belongs elsewhere.
  /// </summary>
  internal static unsafe void ReleaseFbAllocation(Std.amz* self, Bounds* _Ptr)
  {
	  DestroyWideString(_Ptr, 0U);
  }

  internal static unsafe void ReleaseAopAllocation(Std.aoo* self, Std.aop* _Ptr)
  {
	  // With flags 0, DestroyAop runs nas but skips delete, leaving the storage to its owner.
	  DestroyAop(_Ptr, 0U);
  }

  internal static unsafe RETR_CHAN_INFO** GetChanInfoSource(RETR_CHAN_INFO** _Src)
  {
	  return _Src;
  }

  internal static unsafe RETR_CHAN_INFO*** StoreChanInfoPointer(RETR_CHAN_INFO*** _Dest, RETR_CHAN_INFO** _Src)
  {
	  *(int*) _Dest = (int) _Src;
	  return _Dest;
  }

  internal static unsafe void* DestroyAop(Std.aop* self, uint flags)
  {
	  nas(self);
	  if ((flags & 1U) != 0U)
		  delete((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

  internal static unsafe void ReleaseSegment(Std.mx* _Al, AnsiString* _Ptr)
  {
	  DeallocateGr(_Al, _Ptr);
  }

  internal static unsafe RETR_CHAN_INFO** GetNullChanInfo(RETR_CHAN_INFO** unused)
  {
	  RETR_CHAN_INFO** chanInfoPtr = (RETR_CHAN_INFO**) 0;
	  return chanInfoPtr;
  }

  internal static unsafe Std.ank* AllocateAnkArray(Std.anj* self, uint _Count)
  {
	  return AllocateAnkArrayRaw((Std.aoo*) self, _Count);
  }

  internal static unsafe Std.ank* AllocateAnkArrayRaw(Std.aoo* self, uint _Count)
  {
	  return AllocateAnkStorage(_Count, null);
  }

  internal static unsafe void ReplaceRange(Std.akz* self, AnsiString* _Ptr, AnsiString* _Val)
  {
	  ReplaceSegmentRange((Std.mx*) self, _Ptr, PassThroughGr(_Val));
  }

  internal static unsafe void DeallocateGr(Std.mx* _Al, AnsiString* _Ptr)
  {
	  ReleaseOptionallyFree(_Ptr, 0U);
  }

  internal static unsafe Bounds* GetFbSource(Bounds* _Arg)
  {
	  return _Arg;
  }

  internal static unsafe void ReplaceFbRange(Std.alm* self, Bounds* _Ptr, Bounds* _Val)
  {
	  ReplaceFbRangeAlloc((Std.amz*) self, _Ptr, GetFbSource(_Val));
  }

  internal static unsafe Std.aop* GetAopSource(Std.aop* _Arg)
  {
	  return _Arg;
  }

  internal static unsafe void ReplaceAopRange(Std.anj* self, Std.aop* _Ptr, Std.aop* _Val)
  {
	  ReplaceAopRangeAlloc((Std.aoo*) self, _Ptr, GetAopSource(_Val));
  }

  internal static unsafe void ReplaceAnkPointerRange(Std.anj* self, Std.ank** _Ptr, Std.ank** _Val)
  {
	  ReplaceAnkPointersAlloc((Std.aoo*) self, _Ptr, GetAnkPointerSource(_Val));
  }

  /// <summary>
  /// Elements here are 24 bytes. The limit 178956970 times 24 is 4294967280 bytes, the largest
  /// count that keeps the byte size inside a uint.
  /// </summary>
  internal static unsafe Std.ank* AllocateAnkStorage(uint _Count, Std.ank* hint)
  {
	  void* voidPtr;
	  if (_Count == 0)
		  voidPtr = (void*) 0;
	  else if (178956970 < _Count)
	  {
		  xjo();
		  voidPtr = (void*) 0;
	  }
	  else
	  {
		  void* obj = (void*) @new(_Count * 24);
		  if (obj == null)
		  {
			  xjo();
			  voidPtr = (void*) 0;
		  }
		  else
			  voidPtr = obj;
	  }
	  return (Std.ank*) voidPtr;
  }

  internal static unsafe void ReplaceSegmentRange(Std.mx* _Al, AnsiString* _Ptr, AnsiString* source)
  {
	  nbk(_Al, _Ptr, PassThroughGr(source));
  }

  internal static unsafe void ReplaceFbRangeAlloc(Std.amz* _Al, Bounds* _Ptr, Bounds* source)
  {
	  nbl(_Al, _Ptr, GetFbSource(source));
  }

  internal static unsafe void ReplaceAopRangeAlloc(Std.aoo* _Al, Std.aop* _Ptr, Std.aop* source)
  {
	  nbm(_Al, _Ptr, GetAopSource(source));
  }

  internal static unsafe Std.ank** GetAnkPointerSource(Std.ank** _Arg)
  {
	  return _Arg;
  }

  internal static unsafe void ReplaceAnkPointersAlloc(Std.aoo* _Al, Std.ank** _Ptr, Std.ank** source)
  {
	  nbn(_Al, _Ptr, GetAnkPointerSource(source));
  }

  internal static unsafe Std.anj* AssignVectorAllocator(Std.anj* self, Std.aoo* _Right)
  {
	  AssignAooAllocator((Std.aoo*) self, _Right);
	  return self;
  }

  internal static unsafe Std.aoo* MoveAllocatorRef(Std.aoo* self, Std.aoo* _Al)
  {
	  SwapAooAllocator(_Al, self);
	  return self;
  }

  internal static unsafe Std.aoo* SwapAooAllocator(Std.aoo* self, Std.aoo* other)
  {
	  AssignAooAllocator(other, self);
	  return other;
  }

  internal static unsafe Std.apb* GetApbReference(Std.apb* self, Std.aoo* unused)
  {
	  return self;
  }

  internal static void ReinitializeDjk()
  {
	  djk = InitializeManagedHost();
  }

  internal static unsafe void* DestroyFsPointer(FsPointer* self, uint flags)
  {
	  xnk(self);
	  if ((flags & 1U) != 0U)
		  delete((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

  internal static unsafe void* DestroyAii(FsNativeRecord* self, uint flags)
  {
	  xnd(self);
	  if ((flags & 1U) != 0U)
		  delete((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

  internal static unsafe void* DestroyAqg(FindNativeRecord* self, uint flags)
  {
	  xng(self);
	  if ((flags & 1U) != 0U)
		  delete((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

  /// <summary>
  /// Zeroes the four 32-bit fields of the rectangle, so both width and height become 0.
  /// </summary>
  internal static unsafe CRect* ClearRect(CRect* self)
  {
	  *(int*) self = 0;
	  *((int*) self + 1) = 0;
	  *((int*) self + 2) = 0;
	  *((int*) self + 3) = 0;
	  return self;
  }

  /// <summary>
  /// The third field minus the first gives the width. Example: left 10 and right 50 give 40. The
  /// height method subtracts the second field from the fourth in the same way.
  /// </summary>
  internal static unsafe int GetRectWidth(CRect* self)
  {
	  return *((int*) self + 2) - *(int*) self;
  }

  internal static unsafe int GetRectHeight(CRect* self)
  {
	  return *((int*) self + 3) - *((int*) self + 1);
  }

  /// <summary>
  /// Returns self reinterpreted as a RECT, so the four fields must keep their order.
  /// </summary>
  internal static unsafe tagRECT* GetRectAsNative(CRect* self)
  {
	  return (tagRECT*) self;
  }

  internal static unsafe void SerializeObject(CObject* self, CArchive* ar)
  {
  }

  internal static unsafe void FreeMemory(void* p)
  {
	  delete(p);
  }

  internal static unsafe void AssertValidObject(CObject* self)
  {
  }

  internal static unsafe void DumpObject(CObject* self, CDumpContext* dc)
  {
  }

  internal static void SetupDjk()
  {
	  djk = InitializeManagedHost();
  }

  internal static unsafe void GetClientRectangle(CWnd* self, tagRECT* lpRect)
  {
	  // Reads the 32-bit word at byte offset 32 of the window object and passes it as the window
	  // handle. EnableWindow below uses the same word, with 0 to disable and 1 to enable.
	  GetClientRect(*((int*) self + 8), lpRect);
  }

  internal static unsafe void ExchangeData(CWnd* self, CDataExchange* pDX)
  {
  }

  internal static unsafe void DisableWindow(CWnd* self)
  {
	  EnableWindow(*((int*) self + 8), 0);
  }

  internal static unsafe void EnableWindowControl(CWnd* self)
  {
	  EnableWindow(*((int*) self + 8), 1);
  }

  internal static unsafe int CreateDialogWithTemplate(CDialog* self, uint nIDTemplate, CWnd* pParentWnd)
  {
	  // Narrows the template id to 16 bits before passing it on, so ids above 65535 lose their
	  // high bits.
	  return nhn(self, (ushort) nIDTemplate, pParentWnd);
  }

  internal static unsafe void* DestroyExtenderPage(ExtenderPlugPage* self, uint flags)
  {
	  nhs(self);
	  // Frees through FreeMemory, which deletes the pointer only when bit 0 of flags is set.
	  if (((int) flags & 1) != 0)
		  FreeMemory((void*) self);
	  void* voidPtr = (void*) self;
	  return voidPtr;
  }

  internal static unsafe int TransferGuiToObject(ExtenderPlugPage* self)
  {
	  // The Value at byte offset 216 holds the page's property window, and the one at offset 172
	  // holds the object being edited. The other page methods read the same two fields.
	  IPropertyWnd propWnd = ValueToObject<IPropertyWnd>((Value*) ((nint) self + 216));
	  // Returns the Win32-style int 1 when GuiToObject accepts the values and 0 when it rejects
	  // them.
	  if (!propWnd.GuiToObject(ValueToObject((Value*) ((nint) self + 172))))
		  return 0;
	  return 1;
  }

  internal static unsafe void TransferObjectToGui(ExtenderPlugPage* self, uint from)
  {
	  IPropertyWnd propWnd = ValueToObject<IPropertyWnd>((Value*) ((nint) self + 216));
	  // The from argument is ignored. The GUI is always filled from the object at offset 172.
	  propWnd.ObjectToGui(ValueToObject((Value*) ((nint) self + 172)));
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool ValidatePageObject(ExtenderPlugPage* self)
  {
	  IPropertyWnd propWnd = ValueToObject<IPropertyWnd>((Value*) ((nint) self + 216));
	  return propWnd.ValidateObject(ValueToObject((Value*) ((nint) self + 172)));
  }

  internal static unsafe int HandlePageMessage(ExtenderPlugPage* self, uint msg, uint w, int l)
  {
	  // Message 2 destroys the managed property window, 5 calls nib, and 20 returns 0 without
	  // default handling. Every other message, including 2 and 5 after their step, goes on to xnr
	  // for default processing.
	  switch (msg)
	  {
	  case 2:
		  IPropertyWnd propWnd = ValueToObject<IPropertyWnd>(
			  (Value*) ((nint) self + 216));
		  ((IWindow) propWnd).DestroyWindow();
		  break;
	  case 5:
		  nib(self);
		  break;
	  case 20:
		  return 0;
	  }
	  return (int) xnr((CWnd*) self, msg, w, l);
  }

  internal static void LoadDjk()
  {
	  djk = InitializeManagedHost();
  }

  internal static unsafe void ReleaseExtensionPoint(CExtensionPoint* self)
  {
	  // Clears the Value stored at byte offset 12 of the extension point.
	  xju((Value*) ((nint) self + 12));
  }

  internal static unsafe void ReportPosition(NativeProgressCallback* self, int perc)
  {
	  // The callback slot at byte offset 8 is looked up twice, once to test for null and once to
	  // set Position. With no callback set, the report is dropped.
	  if (GetProgressCallback((ProgressCallbackSlot*) ((nint) self + 8)) == null)
		  return;
	  GetProgressCallback((ProgressCallbackSlot*) ((nint) self + 8)).Position = checked((double) perc);
  }

  internal static unsafe void ReportRange(NativeProgressCallback* self, int perc, int time)
  {
	  // Clamps the int at byte offset 4 to zero when it is negative. Only perc is passed on as the
	  // range end, and time is not used.
	  if (*((int*) self + 1) < 0)
		  *((int*) self + 1) = 0;
	  if (GetProgressCallback((ProgressCallbackSlot*) ((nint) self + 8)) == null)
		  return;
	  GetProgressCallback((ProgressCallbackSlot*) ((nint) self + 8)).To = checked((double) perc);
  }

  internal static unsafe void ReportPositionIfActive(NativeProgressCallback* self, int perc)
  {
	  // Updates the position only while the int at byte offset 4 equals 1. Any other state, such
	  // as the 0 that ReportRange clamps to, skips the report.
	  if (*((int*) self + 1) != 1)
		  return;
	  if (GetProgressCallback((ProgressCallbackSlot*) ((nint) self + 8)) == null)
		  return;
	  GetProgressCallback((ProgressCallbackSlot*) ((nint) self + 8)).Position = checked((double) perc);
  }
}
