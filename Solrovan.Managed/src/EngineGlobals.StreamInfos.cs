/*
 * Pointer-level helpers that read and write native memory layouts by fixed byte offsets. Vectors
 * of 12-byte elements keep begin and end pointers at offsets 0 and 4. Trees hang off a head node
 * whose parent, left and right links hold the root and the two extreme nodes. Nodes are 40 bytes,
 * and a node whose nil flag is set marks the edge of the tree. Allocation helpers guard byte
 * counts against 32-bit overflow. The file also holds wide-string comparison, EOF normalization,
 * an error-rate gate driven by GetTickCount, and field-by-field copies of a sound coder record.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using NativeStrings;
using Std;

internal partial class EngineGlobals {

    /// <summary>
    /// Reinterprets the counter as its traits view and then as a tree header before handing it to
    /// vrc, so both views must start at the same address.
    /// </summary>
    internal static unsafe void CastCounterToBase(ErrorCounter* counter) {
        CastTreeToBase((NativeErrorCounterTraits*)counter);
    }

    internal static unsafe void CastTreeToBase(NativeErrorCounterTraits* traits) {
        vrc((TreeHeader*)traits);
    }

    internal static unsafe void TrimVectorHeader(VectorHeader* header) {
        vri(header);
    }

    internal static unsafe void ResetVectorSentinel(VectorSentinel* sentinel) {
        vrw(sentinel);
    }

    /// <summary>
    /// The begin pointer is the vector's first word, and the iterator also records the vector
    /// itself as its container.
    /// </summary>
    internal static unsafe VectorIterator2* GetVectorBegin(VectorHeader* header, VectorIterator2* result) {
        InitVectorIterator(result, *(TCP_SOCKET_REF**)header, (_Container_base0*)header);
        return result;
    }

    internal static unsafe VectorIterator2* GetVectorEnd(VectorHeader* header, VectorIterator2* result) {
        // The end pointer sits 4 bytes after the begin pointer in the vector header.
        InitVectorIterator(result, *(TCP_SOCKET_REF**)((nint)header + 4), (_Container_base0*)header);
        return result;
    }

    internal static unsafe uint GetVectorSize(VectorHeader* header) {
        // Element count is the byte distance between end and begin divided by the 12-byte element
        // size; for example, begin 0x1000 and end 0x1024 give 36 / 12 = 3.
        uint size = (uint)((*(int*)((nint)header + 4) - *(int*)header) / 12);
        return size;
    }

    /// <summary>
    /// The allocator argument is ignored; the list is initialized only by zeroing its first 12
    /// bytes.
    /// </summary>
    internal static unsafe ListHeader* InitListHead(ListHeader* list, TcpAllocatorBase* allocator) {
        ZeroListSentinel((ListSentinel*)list);
        return list;
    }

    /// <summary>
    /// The list argument is not read; only the result allocator is reset and returned.
    /// </summary>
    internal static unsafe TcpAllocator* GetDefaultAllocator(ListHeader* list, TcpAllocator* result) {
        ResetAllocator(result);
        return result;
    }

    /// <summary>
    /// Positions the iterator on the head node, which is the pointer stored in the tree header's
    /// first word.
    /// </summary>
    internal static unsafe TreeIterator* GetTreeBeginIterator(TreeHeader* tree, TreeIterator* result) {
        InitTreeIterator(result, *(TreeNode3**)tree, (ListHeaderNode*)tree);
        return result;
    }

    internal static unsafe IteratorBase* PassThroughIterator(MapBase3* map, IteratorBase* result) {
        return result;
    }

    /// <summary>
    /// Hands vsj the head node stored in the header's first word.
    /// </summary>
    internal static unsafe void ClearMapTree(MapHeader* map) {
        vsj(map, *(TreeNode3**)map);
    }

    internal static unsafe NodeAllocator* GetNodeAllocator(MapHeader* map, NodeAllocator* result) {
        ResetNodeAllocator(result);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIteratorsEqual(TreeIteratorBase* left, TreeIteratorBase* right) {
        // Only the node pointer in each iterator's first word is compared, so iterators from
        // different containers that hold the same node compare equal.
        return *(TreeNode3**)left == *(TreeNode3**)right;
    }

    internal static unsafe TreeNode3* GetIteratorNode(TreeNodeIterator* iterator) {
        return *(TreeNode3**)iterator;
    }

    /// <summary>
    /// GetAllocatorRef just returns its argument, so this only yields the same pointer back.
    /// </summary>
    internal static unsafe TcpAllocator* ResetAllocator(TcpAllocator* allocator) {
        GetAllocatorRef((TcpAllocatorBase*)allocator);
        return allocator;
    }

    internal static unsafe TcpAllocator* AssignAllocator(TcpAllocator* allocator, TcpAllocatorBase* other) {
        CopyAllocatorRef((TcpAllocatorBase*)allocator, other);
        return allocator;
    }

    internal static unsafe TCP_SOCKET_REF* AllocateRawBuffer(TcpAllocator* allocator, uint count) {
        return AllocateTcpBuffer((TcpAllocatorBase*)allocator, count);
    }

    internal static unsafe void DeallocateRawBuffer(TcpAllocator* allocator, TCP_SOCKET_REF* ptr, uint count) {
        FreeRawBuffer((TcpAllocatorBase*)allocator, ptr, count);
    }

    /// <summary>
    /// SwapAllocators reverses the argument order and calls CopyAllocatorRef, which returns its
    /// first argument without writing anything, so no allocator state changes.
    /// </summary>
    internal static unsafe TcpAllocatorBase* AssignAllocatorFrom(TcpAllocatorBase* allocator, TcpAllocatorBase* source) {
        SwapAllocators(source, allocator);
        return allocator;
    }

    /// <summary>
    /// Clears three consecutive 32-bit words, 12 bytes in all, which is the whole state this code
    /// initializes for a list.
    /// </summary>
    internal static unsafe ListSentinel* ZeroListSentinel(ListSentinel* sentinel) {
        *(int*)sentinel = 0;
        *(int*)((nint)sentinel + 4) = 0;
        *(int*)((nint)sentinel + 8) = 0;
        return sentinel;
    }

    /// <summary>
    /// Positions the iterator on the node in the head's left link, which MoveTreeFrom sets to the
    /// leftmost node, or to the head itself when the tree is empty.
    /// </summary>
    internal static unsafe TreeIterator* GetTreeEndIterator(TreeHeader* tree, TreeIterator* result) {
        InitTreeIterator(result, *GetHeaderLeftLink(tree), (ListHeaderNode*)tree);
        return result;
    }

    /// <summary>
    /// PassThroughIterator does not touch result, so the caller gets back exactly what it passed
    /// in.
    /// </summary>
    internal static unsafe IteratorBase* ForwardTreeIterator(TreeHeader* tree, IteratorBase* result) {
        PassThroughIterator((MapBase3*)tree, result);
        return result;
    }

    /// <summary>
    /// Returns the tree to its empty state: the head's root, leftmost and rightmost links all point
    /// back at the head, and the size word at offset 4 becomes 0.
    /// </summary>
    internal static unsafe void ResetTreeHeader(TreeHeader* tree) {
        // vsz must receive the old root before the root link is overwritten below; otherwise the
        // existing nodes would no longer be reachable from the header.
        vsz(tree, *GetHeaderParentLink(tree));
        *GetHeaderParentLink(tree) = *(TreeNode3**)tree;
        *GetHeaderLeftLink(tree) = *(TreeNode3**)tree;
        *GetHeaderRightLink(tree) = *(TreeNode3**)tree;
        *(int*)((nint)tree + 4) = 0;
    }

    /// <summary>
    /// The iterator argument is never read; only the map header is initialized through InitMapBase.
    /// </summary>
    internal static unsafe MapBase3* InitIteratorFromBase(MapBase3* map, IteratorBase* unused, MapAllocator* allocator) {
        InitMapBase((MapBaseImpl*)map, allocator);
        return map;
    }

    internal static unsafe NodeAllocator* ResetNodeAllocator(NodeAllocator* allocator) {
        GetNodeAllocatorRef((NodeAllocatorBase*)allocator);
        return allocator;
    }

    internal static unsafe NodeAllocator* AssignNodeAllocator(NodeAllocator* allocator, NodeAllocatorBase* other) {
        AssignNodeAllocatorRef((NodeAllocatorBase*)allocator, other);
        return allocator;
    }

    internal static unsafe NodeAllocatorBase* CopyNodeAllocator(NodeAllocatorBase* allocator, NodeAllocatorBase* source) {
        CopyNodeAllocatorRef(source, allocator);
        return allocator;
    }

    /// <summary>
    /// A node's value area starts at offset 16, after the three 4-byte links and the color and nil
    /// flag bytes at 12 and 13.
    /// </summary>
    internal static unsafe NodeValue* GetNodeHeaderPtr(TreeNode3* node) {
        return (NodeValue*)((nint)node + 16);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIteratorsNotEqual(TreeIteratorBase* left, TreeIteratorBase* right) {
        // Defined as the negation of AreIteratorsEqual, so it also compares only the node
        // pointers.
        return !AreIteratorsEqual(left, right);
    }

    internal static unsafe StreamAllocator* GetStreamAllocator(StreamAllocatorHolder* holder, StreamAllocator* result) {
        GetStreamAllocatorRef(result);
        return result;
    }

    /// <summary>
    /// The count is passed on but FreeStreamBuffer ignores it and frees the whole block with
    /// delete.
    /// </summary>
    internal static unsafe void DeallocateStreamInfos(StreamAllocator* allocator, StreamConnectInfo* ptr, uint count) {
        FreeStreamBuffer((StreamAllocatorBase*)allocator, ptr, count);
    }

    /// <summary>
    /// The element pointer goes in the iterator's first word, which GetVectorBeginPtr later reads
    /// back directly.
    /// </summary>
    internal static unsafe VectorIterator2* InitVectorIterator(VectorIterator2* iterator, TCP_SOCKET_REF* ptr, _Container_base0* vector) {
        *(TCP_SOCKET_REF**)iterator = ptr;
        InitIteratorBase((_Iterator_base0*)iterator, (void*)vector);
        return iterator;
    }

    internal static unsafe TreeIterator* InitTreeIterator(TreeIterator* iterator, TreeNode3* node, ListHeaderNode* list) {
        InitTreeIteratorBase((TreeIteratorBase*)iterator, node, list);
        return iterator;
    }

    /// <summary>
    /// Argument order is reversed here, and the call returns target unchanged.
    /// </summary>
    internal static unsafe TcpAllocatorBase* SwapAllocators(TcpAllocatorBase* allocator, TcpAllocatorBase* target) {
        CopyAllocatorRef(target, allocator);
        return target;
    }

    internal static unsafe TcpAllocatorBase* GetAllocatorRef(TcpAllocatorBase* allocator) {
        return allocator;
    }

    [SpecialName]
    internal static unsafe TcpAllocatorBase* CopyAllocatorRef(TcpAllocatorBase* allocator, TcpAllocatorBase* other) {
        return allocator;
    }

    /// <summary>
    /// Both count and allocator are ignored; the block is freed with delete, so ptr must be a block
    /// from AllocateTcpArray or null.
    /// </summary>
    internal static unsafe void FreeRawBuffer(TcpAllocatorBase* allocator, TCP_SOCKET_REF* ptr, uint count) {
        delete((void*)ptr);
    }

    internal static unsafe TCP_SOCKET_REF* AllocateTcpBuffer(TcpAllocatorBase* allocator, uint count) {
        return AllocateTcpArray(count, null);
    }

    /// <summary>
    /// Returns 357913941, the same limit AllocateTcpArray checks before multiplying by 12.
    /// </summary>
    internal static unsafe uint GetAllocatorMaxSize(TcpAllocator* allocator) {
        return GetAllocatorMaxCount((TcpAllocatorBase*)allocator);
    }

    /// <summary>
    /// Header links are read through the head node: its left link holds the leftmost node, its
    /// parent link the root and its right link the rightmost node.
    /// </summary>
    internal static unsafe TreeNode3** GetHeaderLeftLink(TreeHeader* tree) {
        return GetNodeLeftLink(*(TreeNode3**)tree);
    }

    /// <summary>
    /// Despite the name, this rotates left around whereNode: its right child becomes the subtree's
    /// top, whereNode becomes that child's left child, and the child's old left subtree moves to
    /// whereNode's right.
    /// </summary>
    internal static unsafe void EraseTreeNode(TreeHeader* tree, TreeNode3* whereNode) {
        TreeNode3* pivot = *GetNodeRightLink(whereNode);
        *GetNodeRightLink(whereNode) = *GetNodeLeftLink(pivot);
        // Nil nodes are shared edge markers, so their parent link must not be rewritten when a
        // subtree is moved.
        if (*GetNodeIsNilPtr(*GetNodeLeftLink(pivot)) == 0) {
            *GetNodeParentLink(*GetNodeLeftLink(pivot)) = whereNode;
        }
        *GetNodeParentLink(pivot) = *GetNodeParentLink(whereNode);
        // If whereNode was the root, the head's root link is updated; otherwise whichever child
        // slot of the parent held whereNode now holds the pivot.
        if (whereNode == *GetHeaderParentLink(tree)) {
            *GetHeaderParentLink(tree) = pivot;
        } else if (whereNode == *GetNodeLeftLink(*GetNodeParentLink(whereNode))) {
            *GetNodeLeftLink(*GetNodeParentLink(whereNode)) = pivot;
        } else {
            *GetNodeRightLink(*GetNodeParentLink(whereNode)) = pivot;
        }
        *GetNodeLeftLink(pivot) = whereNode;
        *GetNodeParentLink(whereNode) = pivot;
    }

    internal static unsafe TreeNode3** GetHeaderRightLink(TreeHeader* tree) {
        return GetNodeRightLink(*(TreeNode3**)tree);
    }

    internal static unsafe TreeNode3** GetHeaderParentLink(TreeHeader* tree) {
        return GetNodeParentLink(*(TreeNode3**)tree);
    }

    /// <summary>
    /// Mirror of EraseTreeNode: rotates right, lifting the left child and moving its right subtree
    /// under whereNode's left.
    /// </summary>
    internal static unsafe void EraseTreeNodeMirror(TreeHeader* tree, TreeNode3* whereNode) {
        TreeNode3* pivot = *GetNodeLeftLink(whereNode);
        *GetNodeLeftLink(whereNode) = *GetNodeRightLink(pivot);
        if (*GetNodeIsNilPtr(*GetNodeRightLink(pivot)) == 0) {
            *GetNodeParentLink(*GetNodeRightLink(pivot)) = whereNode;
        }
        *GetNodeParentLink(pivot) = *GetNodeParentLink(whereNode);
        if (whereNode == *GetHeaderParentLink(tree)) {
            *GetHeaderParentLink(tree) = pivot;
        } else if (whereNode == *GetNodeRightLink(*GetNodeParentLink(whereNode))) {
            *GetNodeRightLink(*GetNodeParentLink(whereNode)) = pivot;
        } else {
            *GetNodeLeftLink(*GetNodeParentLink(whereNode)) = pivot;
        }
        *GetNodeRightLink(pivot) = whereNode;
        *GetNodeParentLink(whereNode) = pivot;
    }

    internal static unsafe MapBaseImpl* InitMapBase(MapBaseImpl* map, MapAllocator* allocator) {
        InitMapHeader((MapHeader*)map, allocator);
        return map;
    }

    internal static unsafe void FreeNodeBuffer(NodeAllocator* allocator, TreeNode3* ptr, uint count) {
        FreeNodeAllocation((NodeAllocatorBase*)allocator, ptr, count);
    }

    internal static unsafe NodeAllocatorBase* CopyNodeAllocatorRef(NodeAllocatorBase* allocator, NodeAllocatorBase* target) {
        AssignNodeAllocatorRef(target, allocator);
        return target;
    }

    internal static unsafe NodeAllocatorBase* GetNodeAllocatorRef(NodeAllocatorBase* allocator) {
        return allocator;
    }

    [SpecialName]
    internal static unsafe NodeAllocatorBase* AssignNodeAllocatorRef(NodeAllocatorBase* allocator, NodeAllocatorBase* other) {
        return allocator;
    }

    /// <summary>
    /// Color is a single signed byte at offset 12 of a node.
    /// </summary>
    internal static unsafe sbyte* GetNodeColorPtr(TreeNode3* node) {
        return (sbyte*)((nint)node + 12);
    }

    /// <summary>
    /// A nonzero byte at offset 13 marks the head or nil node; every traversal loop in this file
    /// stops on it.
    /// </summary>
    internal static unsafe sbyte* GetNodeIsNilPtr(TreeNode3* node) {
        return (sbyte*)((nint)node + 13);
    }

    /// <summary>
    /// The left link is the node's first word.
    /// </summary>
    internal static unsafe TreeNode3** GetNodeLeftLink(TreeNode3* node) {
        return (TreeNode3**)node;
    }

    /// <summary>
    /// The parent link is the second 4-byte word.
    /// </summary>
    internal static unsafe TreeNode3** GetNodeParentLink(TreeNode3* node) {
        return (TreeNode3**)((nint)node + 4);
    }

    /// <summary>
    /// The right link is the third 4-byte word.
    /// </summary>
    internal static unsafe TreeNode3** GetNodeRightLink(TreeNode3* node) {
        return (TreeNode3**)((nint)node + 8);
    }

    /// <summary>
    /// Follows right links until the next one is nil, so node itself must not be nil, and it comes
    /// back unchanged if it has no right child.
    /// </summary>
    internal static unsafe TreeNode3* FindRightmostNode(TreeNode3* node) {
        while (*GetNodeIsNilPtr(*GetNodeRightLink(node)) == 0) {
            node = *GetNodeRightLink(node);
        }
        return node;
    }

    /// <summary>
    /// Mirror of FindRightmostNode, following left links to the smallest node of the subtree.
    /// </summary>
    internal static unsafe TreeNode3* FindLeftmostNode(TreeNode3* node) {
        while (*GetNodeIsNilPtr(*GetNodeLeftLink(node)) == 0) {
            node = *GetNodeLeftLink(node);
        }
        return node;
    }

    internal static unsafe TreeIteratorBase* InitTreeIteratorBase(TreeIteratorBase* iterator, TreeNode3* node, ListHeaderNode* list) {
        InitTreeIteratorNode((TreeNodeIterator*)iterator, node, list);
        return iterator;
    }

    internal static unsafe TreeIteratorBase* IncrementTreeIterator(TreeIteratorBase* iterator) {
        IncrementNodeIterator((TreeNodeIterator*)iterator);
        return iterator;
    }

    /// <summary>
    /// Allocator and count are ignored; the block is released with delete.
    /// </summary>
    internal static unsafe void FreeStreamBuffer(StreamAllocatorBase* allocator, StreamConnectInfo* ptr, uint count) {
        delete((void*)ptr);
    }

    internal static unsafe StreamAllocator* GetStreamAllocatorRef(StreamAllocator* allocator) {
        GetStreamAllocatorBase((StreamAllocatorBase*)allocator);
        return allocator;
    }

    internal static unsafe uint GetAllocatorMaxCount(TcpAllocatorBase* allocator) {
        return GetMaxAllocationCount(allocator);
    }

    /// <summary>
    /// Zeroes the head pointer and the size word first, then stores what vua returns for this map
    /// as the head node.
    /// </summary>
    internal static unsafe MapHeader* InitMapHeader(MapHeader* map, MapAllocator* allocator) {
        ResetListHeaderNode((ListHeaderNode*)map);
        *(TreeNode3**)map = vua(map);
        return map;
    }

    internal static unsafe void FreeNodeAllocation(NodeAllocatorBase* allocator, TreeNode3* ptr, uint count) {
        delete((void*)ptr);
    }

    internal static unsafe TreeNodeIterator* InitTreeIteratorNode(TreeNodeIterator* iterator, TreeNode3* node, ListHeaderNode* list) {
        *(TreeNode3**)iterator = node;
        InitIteratorBase((_Iterator_base0*)iterator, (void*)list);
        return iterator;
    }

    /// <summary>
    /// Advances to the in-order successor: the leftmost node of the right subtree if one exists,
    /// otherwise the first ancestor reached from a left child.
    /// </summary>
    internal static unsafe TreeNodeIterator* IncrementNodeIterator(TreeNodeIterator* iterator) {
        TreeNode3** current = (TreeNode3**)iterator;
        // An iterator already on a nil or head node is left where it is, so incrementing past the
        // end does not move.
        if (*GetNodeIsNilPtr(*current) == 0) {
            if (*GetNodeIsNilPtr(*GetNodeRightLink(*current)) == 0) {
                *current = FindLeftmostNode(*GetNodeRightLink(*current));
            } else {
                TreeNode3* parent = *GetNodeParentLink(*current);
                // Climbs while the current node is its parent's right child; the climb also stops
                // at a nil parent, so after the last element the iterator lands on that nil node.
                while (*GetNodeIsNilPtr(parent) == 0 && *current == *GetNodeRightLink(parent)) {
                    *current = parent;
                    parent = *GetNodeParentLink(*current);
                }
                *current = parent;
            }
        }
        return iterator;
    }

    internal static unsafe StreamAllocatorBase* GetStreamAllocatorBase(StreamAllocatorBase* allocator) {
        return allocator;
    }

    /// <summary>
    /// Constant maximum element count, independent of the allocator passed in.
    /// </summary>
    internal static unsafe uint GetMaxAllocationCount(TcpAllocatorBase* allocator) {
        return 357913941u;
    }

    /// <summary>
    /// Clears the first two words: the head pointer and the size at offset 4.
    /// </summary>
    internal static unsafe ListHeaderNode* ResetListHeaderNode(ListHeaderNode* node) {
        *(int*)node = 0;
        *(int*)((nint)node + 4) = 0;
        return node;
    }

    internal static unsafe TreeNode3* AllocateNodes(NodeAllocator* allocator, uint count) {
        return AllocateNodesFromAllocator((NodeAllocatorBase*)allocator, count);
    }

    internal static unsafe TreeNode3* AllocateNodesFromAllocator(NodeAllocatorBase* allocator, uint count) {
        // The allocator is ignored; allocation goes straight to AllocateNodeArray.
        return AllocateNodeArray(count, null);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreStringsEqual(NativeStreamStringRef* left, NativeStreamStringRef* right) {
        return CompareStringsOrdinal(left, right) == 0;
    }

    internal static unsafe MapAllocator* GetMapAllocatorBase(MapAllocator* allocator, NodeAllocatorBase* unused) {
        return allocator;
    }

    /// <summary>
    /// Stores vvc's result as the new root, copies the element count from source, then rebuilds the
    /// cached leftmost and rightmost links from the new root.
    /// </summary>
    internal static unsafe void MoveTreeFrom(TreeHeader* tree, TreeHeader* source, AllocatorTag moveFlag) {
        *GetHeaderParentLink(tree) = vvc(tree, *GetHeaderParentLink(source), *(TreeNode3**)tree, moveFlag);
        *(int*)((nint)tree + 4) = (int)GetTreeSize(source);
        // When the new root is nil the tree is empty, so both extreme links point back at the
        // head, matching ResetTreeHeader.
        if (*GetNodeIsNilPtr(*GetHeaderParentLink(tree)) == 0) {
            *GetHeaderLeftLink(tree) = FindLeftmostNode(*GetHeaderParentLink(tree));
            *GetHeaderRightLink(tree) = FindRightmostNode(*GetHeaderParentLink(tree));
        } else {
            *GetHeaderLeftLink(tree) = *(TreeNode3**)tree;
            *GetHeaderRightLink(tree) = *(TreeNode3**)tree;
        }
    }

    /// <summary>
    /// The tag is an empty default value; it only selects the overload and carries no data.
    /// </summary>
    internal static unsafe void DestroyTcpRange(TCP_SOCKET_REF* first, TCP_SOCKET_REF* last, TcpAllocator* allocator) {
        _Nonscalar_ptr_iterator_tag tag = GetRangeIteratorTag(first, last);
        DestroyTcpRangeImpl(first, last, allocator, tag);
    }

    internal static unsafe NodeValue* GetNodeValuePtr(NodeValue* value) {
        return value;
    }

    internal static unsafe void DestroyNodeValue(NodeAllocator* allocator, NodeValue* ptr) {
        DestroyNodeValueCore((NodeAllocatorBase*)allocator, ptr);
    }

    internal static unsafe TreeNode3** GetNodeLinkPtr(TreeNode3** value) {
        return value;
    }

    internal static unsafe void DestroyNodeLink(NodeAllocator* allocator, TreeNode3** ptr) {
        DestroyNodeLinkCore((NodeAllocatorBase*)allocator, ptr);
    }

    internal static unsafe void DestroyStreamInfoRange(StreamConnectInfo* first, StreamConnectInfo* last, StreamAllocator* allocator) {
        _Nonscalar_ptr_iterator_tag tag = GetStreamRangeIteratorTag(first, last);
        DestroyStreamInfoRangeImpl(first, last, allocator, tag);
    }

    /// <summary>
    /// A zero count returns null without allocating or calling xjo; larger counts are allocated as
    /// count * 12 bytes.
    /// </summary>
    internal static unsafe TCP_SOCKET_REF* AllocateTcpArray(uint count, TCP_SOCKET_REF* unused) {
        void* buffer = null;
        if (count != 0u) {
            // The guard keeps count * 12 within 32 bits: 357913941 * 12 = 4294967292 fits, while
            // one more element would wrap around to a tiny size.
            if (357913941u >= count) {
                buffer = @new(count * 12u);
            }
            // A null buffer here means either the count exceeded the limit or new returned null,
            // and both cases go to xjo.
            if (buffer == null) {
                xjo();
            }
        }
        return (TCP_SOCKET_REF*)buffer;
    }

    internal static unsafe void ConstructNodeLink(NodeAllocator* allocator, TreeNode3** ptr, TreeNode3** value) {
        ConstructNodeLinkInPlace((NodeAllocatorBase*)allocator, ptr, ForwardNodeLinkArg(value));
    }

    /// <summary>
    /// Same scheme as AllocateTcpArray but for 40-byte nodes: a zero count returns null, otherwise
    /// count * 40 bytes are requested.
    /// </summary>
    internal static unsafe TreeNode3* AllocateNodeArray(uint count, TreeNode3* unused) {
        void* buffer = null;
        if (count != 0u) {
            // 107374182 * 40 = 4294967280, the largest count whose byte size still fits in 32
            // bits.
            if (107374182u >= count) {
                buffer = @new(count * 40u);
            }
            if (buffer == null) {
                xjo();
            }
        }
        return (TreeNode3*)buffer;
    }

    /// <summary>
    /// Compares all of left, from offset 0 with the length stored at its offset 16, against the
    /// pointer and count that lpb and lou return for right.
    /// </summary>
    internal static unsafe int CompareStringsOrdinal(NativeStreamStringRef* left, NativeStreamStringRef* right) {
        return CompareStringRange(left, 0u, (uint)(*(int*)((nint)left + 16)), lpb((StringData*)right), lou(right));
    }

    internal static unsafe uint GetTreeSize(TreeHeader* tree) {
        return (uint)(*(int*)((nint)tree + 4));
    }

    /// <summary>
    /// Returns negative, zero or positive like a three-way compare, working over 2-byte chars and
    /// using the length stored at offset 16 of str.
    /// </summary>
    internal static unsafe int CompareStringRange(NativeStreamStringRef* str, uint offset, uint length, char* ptr, uint count) {
        int size = *(int*)((nint)str + 16);
        // An offset beyond the string's length is handed to lqp before anything is compared.
        if ((uint)size < offset) {
            lqp(str);
        }
        // Clamps length so the compared slice never runs past the end of str; for example, size 5,
        // offset 2 and length 10 become length 3.
        if ((uint)(size - (int)offset) < length) {
            length = (uint)size - offset;
        }
        // Only the overlapping prefix is compared char by char; if that prefix differs, its result
        // decides.
        uint compareLength = length < count ? length : count;
        int result = CompareWideRange((char*)((nint)lpb((StringData*)str) + (int)(offset * 2u)), ptr, compareLength);
        if (result != 0) {
            return result;
        }
        // On an equal prefix the shorter side orders first; for example, "abc" against "ab"
        // compares two equal chars, then length 3 > count 2 gives 1.
        if (length < count) {
            return -1;
        }
        return length == count ? 0 : 1;
    }

    internal static unsafe _Nonscalar_ptr_iterator_tag GetRangeIteratorTag(TCP_SOCKET_REF* first, TCP_SOCKET_REF* last) {
        return default(_Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Walks in 12-byte steps until first equals last, so last must be reachable from first in
    /// whole elements; an empty range does nothing.
    /// </summary>
    internal static unsafe void DestroyTcpRangeImpl(TCP_SOCKET_REF* first, TCP_SOCKET_REF* last, TcpAllocator* allocator, _Nonscalar_ptr_iterator_tag tag) {
        for (; first != last; first = (TCP_SOCKET_REF*)((nint)first + 12)) {
            DestroyTcpElement(allocator, first);
        }
    }

    internal static unsafe void DestroyNodeValueCore(NodeAllocatorBase* allocator, NodeValue* ptr) {
        DestroyNodeValueEmpty(allocator, ptr);
    }

    internal static unsafe void DestroyNodeLinkCore(NodeAllocatorBase* allocator, TreeNode3** ptr) {
        DestroyNodeLinkEmpty(allocator, ptr);
    }

    internal static unsafe _Nonscalar_ptr_iterator_tag GetStreamRangeIteratorTag(StreamConnectInfo* first, StreamConnectInfo* last) {
        return default(_Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Same walk as DestroyTcpRangeImpl, but with 208-byte StreamConnectInfo elements.
    /// </summary>
    internal static unsafe void DestroyStreamInfoRangeImpl(StreamConnectInfo* first, StreamConnectInfo* last, StreamAllocator* allocator, _Nonscalar_ptr_iterator_tag tag) {
        for (; first != last; first = (StreamConnectInfo*)((nint)first + 208)) {
            DestroyStreamInfoElement(allocator, first);
        }
    }

    internal static unsafe TreeNode3** ForwardNodeLinkArg(TreeNode3** arg) {
        return arg;
    }

    internal static unsafe void ConstructNodeLinkInPlace(NodeAllocatorBase* allocator, TreeNode3** ptr, TreeNode3** value) {
        vvv(allocator, ptr, ForwardNodeLinkArg(value));
    }

    internal static unsafe TCP_SOCKET_REF* ForwardTcpPointer(TCP_SOCKET_REF* source) {
        return source;
    }

    internal static unsafe TCP_SOCKET_REF* CopyTcpRange(TCP_SOCKET_REF* first, TCP_SOCKET_REF* last, TCP_SOCKET_REF* dest, TcpAllocator* allocator) {
        _Nonscalar_ptr_iterator_tag tag = GetRangeTagForCopy(first, dest);
        return vvx(first, last, dest, allocator, tag);
    }

    internal static unsafe TCP_SOCKET_REF** AssignTcpPointer(TCP_SOCKET_REF** dest, TCP_SOCKET_REF* source) {
        *dest = source;
        return dest;
    }

    internal static unsafe NodeValue* ForwardNodeValuePtr(NodeValue* arg) {
        return arg;
    }

    /// <summary>
    /// Only the tree and the value area of rootNode reach vvy; the remaining four parameters are
    /// ignored.
    /// </summary>
    internal static unsafe TreeNode3* FindTreeNode(TreeHeader* tree, TreeNode3* rootNode, AllocatorTag unused1, AllocatorTag2 unused2, AllocatorTag unused3, int unused4) {
        return vvy((MapBaseImpl*)tree, GetNodeHeaderPtr(rootNode));
    }

    internal static unsafe void DestroyTcpElement(TcpAllocator* allocator, TCP_SOCKET_REF* ptr) {
        FreeTcpElement((TcpAllocatorBase*)allocator, ptr);
    }

    /// <summary>
    /// Node values need no teardown here; this and DestroyNodeLinkEmpty are deliberately empty.
    /// </summary>
    internal static unsafe void DestroyNodeValueEmpty(NodeAllocatorBase* allocator, NodeValue* ptr) {
    }

    internal static unsafe void DestroyNodeLinkEmpty(NodeAllocatorBase* allocator, TreeNode3** ptr) {
    }

    internal static unsafe void DestroyStreamInfoElement(StreamAllocator* allocator, StreamConnectInfo* ptr) {
        DestroyStreamInfo((StreamAllocatorBase*)allocator, ptr);
    }

    internal static unsafe TCP_SOCKET_REF* GetVectorBeginPtr(VectorIterator2* iterator) {
        return *(TCP_SOCKET_REF**)iterator;
    }

    internal static unsafe _Nonscalar_ptr_iterator_tag GetRangeTagForCopy(TCP_SOCKET_REF* first, TCP_SOCKET_REF* dest) {
        return default(_Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe void FreeTcpElement(TcpAllocatorBase* allocator, TCP_SOCKET_REF* ptr) {
        vwd(allocator, ptr);
    }

    internal static unsafe void DestroyStreamInfo(StreamAllocatorBase* allocator, StreamConnectInfo* ptr) {
        ReleaseStreamInfo(allocator, ptr);
    }

    internal static unsafe void ConstructTcpElement(TcpAllocator* allocator, TCP_SOCKET_REF* ptr, TCP_SOCKET_REF* value) {
        ConstructTcpAt((TcpAllocatorBase*)allocator, ptr, ForwardTcpValuePtr(value));
    }

    internal static unsafe void ConstructNodeValue(NodeAllocator* allocator, NodeValue* ptr, NodeValue* value) {
        ConstructNodeValueAt((NodeAllocatorBase*)allocator, ptr, ForwardNodeValuePtr(value));
    }

    internal static unsafe void ReleaseStreamInfo(StreamAllocatorBase* allocator, StreamConnectInfo* ptr) {
        // The allocator is not used; the element is handed to xwf with 0 as its second argument.
        xwf(ptr, 0u);
    }

    internal static unsafe TCP_SOCKET_REF* ForwardTcpValuePtr(TCP_SOCKET_REF* arg) {
        return arg;
    }

    internal static unsafe void ConstructTcpAt(TcpAllocatorBase* allocator, TCP_SOCKET_REF* ptr, TCP_SOCKET_REF* value) {
        vwi(allocator, ptr, ForwardTcpValuePtr(value));
    }

    internal static unsafe void ConstructNodeValueAt(NodeAllocatorBase* allocator, NodeValue* ptr, NodeValue* value) {
        vwj(allocator, ptr, ForwardNodeValuePtr(value));
    }

    /// <summary>
    /// Has the same body as ResetTimeSource; both replace djk with a fresh InitializeManagedHost
    /// result.
    /// </summary>
    internal static void InitializeTimeSource() {
        djk = InitializeManagedHost();
    }

    internal static unsafe CTimeSpan* SetTimeSpanTicks(CTimeSpan* span, long time) {
        *(long*)span = time;
        return span;
    }

    internal static unsafe long GetTimeSpanTicks2(CTimeSpan* span) {
        long time = *(long*)span;
        return time;
    }

    internal static void ResetTimeSource() {
        djk = InitializeManagedHost();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreCharsEqual(sbyte* left, sbyte* right) {
        return *left == *right;
    }

    /// <summary>
    /// Truncates the int to its low byte.
    /// </summary>
    internal static unsafe sbyte ToSByteMeta(int* meta) {
        return (sbyte)(*meta);
    }

    /// <summary>
    /// Casting through byte maps a negative char such as -1 to 255, so a valid char value never
    /// equals the -1 EOF value.
    /// </summary>
    internal static unsafe int GetByteValue(sbyte* ch) {
        return (byte)(*ch);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIntsEqual(int* left, int* right) {
        return *left == *right;
    }

    /// <summary>
    /// Returns any value other than EOF unchanged; EOF itself maps to 0, because GetEofValue is -1,
    /// not 0.
    /// </summary>
    internal static unsafe int NormalizeEofValue(int* meta) {
        if (*meta != GetEofValue()) {
            return *meta;
        }
        return GetEofValue() == 0 ? 1 : 0;
    }

    internal static int GetEofValue() {
        return -1;
    }

    /// <summary>
    /// Hands the conversion to mnp with the file time and nDST, and returns the same time pointer.
    /// </summary>
    internal static unsafe CTime_U* InitCTimeFromFileTime(CTime_U* time, _FILETIME* ft, int nDST) {
        mnp((CTime*)time, ft, nDST);
        return time;
    }

    /// <summary>
    /// wbi writes the difference into result, which is then returned.
    /// </summary>
    internal static unsafe CTimeSpan* GetTimeDifference(CTime_U* self, CTimeSpan* result, CTime time) {
        wbi((CTime*)self, result, time);
        return result;
    }

    internal static unsafe GtRef* GetGtPointer(GtRef* gt) {
        return gt;
    }

    internal static unsafe ErrorExist* InitErrorGate(ErrorExist* gate) {
        ResetErrorGate(gate);
        return gate;
    }

    /// <summary>
    /// Sets the throttle interval at offset 0 to 1000 and clears the window start (4), the
    /// accumulated total (8), the occurrence count (12) and the pending flag byte (16).
    /// </summary>
    internal static unsafe void ResetErrorGate(ErrorExist* gate) {
        *(int*)gate = 1000;
        *(int*)((nint)gate + 4) = 0;
        *(int*)((nint)gate + 8) = 0;
        *(int*)((nint)gate + 12) = 0;
        *(sbyte*)((nint)gate + 16) = 0;
    }

    /// <summary>
    /// Counts every occurrence, and once at least one interval has passed since the window started,
    /// adds interval / 1000 to the total, restarts the window and raises the flag.
    /// </summary>
    internal static unsafe void RecordErrorOccurrence(ErrorExist* gate) {
        // Elapsed time is computed as an unsigned difference before the start is updated, so it
        // stays correct across a GetTickCount wraparound.
        uint throttle_time = GetTickCount() - (uint)(*(int*)((nint)gate + 4));
        *(int*)((nint)gate + 12) = (*(int*)((nint)gate + 12) + 1);
        // A zero window start means no occurrence has been timed yet, so the first call only
        // starts the window and does not raise the flag; for example, with interval 1000, start
        // 5000 and now 6200, the elapsed 1200 adds 1 to the total and sets the flag.
        if ((*(int*)((nint)gate + 4)) == 0) {
            *(int*)((nint)gate + 4) = (int)GetTickCount();
        } else if (throttle_time >= (uint)(*(int*)gate)) {
            *(int*)((nint)gate + 8) = (*(int*)((nint)gate + 8) + ((*(int*)gate) / 1000));
            *(int*)((nint)gate + 4) = (int)GetTickCount();
            *(sbyte*)((nint)gate + 16) = 1;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TakeErrorFlag(ErrorExist* gate) {
        bool hotflag = *(byte*)((nint)gate + 16) != 0;
        if (hotflag) {
            *(sbyte*)((nint)gate + 16) = 0;
        }
        return hotflag;
    }

    /// <summary>
    /// The debug text lives 52 bytes into the debug record and is handed to xiu together with str.
    /// </summary>
    internal static unsafe void SetDebugStreamText(InetStreamDebug* debug, AnsiString* str) {
        xiu((AnsiString*)((nint)debug + 52), str);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDebugEnabled(InetStreamDebug* debug) {
        // Debug output is controlled by the record's first byte; any nonzero value enables it.
        bool deb_output = *(byte*)debug != 0;
        return deb_output;
    }

    /// <summary>
    /// The source is ignored and the result is always 1.
    /// </summary>
    internal static unsafe int GetDefaultSourceCount(SOME_SND_DATA_SOURCE* source) {
        int current_state = 1;
        return current_state;
    }

    internal static unsafe void ResetSndDataSource(SOME_SND_DATA_SOURCE* source) {
    }

    /// <summary>
    /// Both outputs are always zeroed and the result is always false, so callers never get size or
    /// time data from this source.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryGetSourceInfo(SOME_SND_DATA_SOURCE* source, long* orig_sz, long* orig_mt) {
        *orig_sz = 0L;
        *orig_mt = 0L;
        bool retval = false;
        return retval;
    }

    internal static unsafe SOME_SND_DATA_SOURCE* GetSndDataSourceRef(SOME_SND_DATA_SOURCE* source, SOME_SND_DATA_SOURCE* other) {
        return source;
    }

    /// <summary>
    /// wcp always runs on the source; bit 0 of flags alone decides whether its storage is then
    /// freed, and the pointer is returned in either case.
    /// </summary>
    internal static unsafe void* DisposeSndDataSource(SOME_SND_DATA_SOURCE* source, uint flags) {
        wcp(source);
        if ((flags & 1u) != 0u) {
            delete((void*)source);
        }
        return (void*)source;
    }

    /// <summary>
    /// Copies the record field by field: ten words from offset 0, the wave members at 40 and 88
    /// through xlz, the word at 84, four words from 132, and the double at 152.
    /// </summary>
    [SpecialName]
    internal static unsafe SND_CODER* CopySndCoder(SND_CODER* target, SND_CODER* source) {
        for (int offset = 0; offset < 40; offset += 4) {
            *(int*)((nint)target + offset) = *(int*)((nint)source + offset);
        }
        // The wave members are not copied as raw words; xlz handles each one.
        xlz((FENTETOR_WAVE*)((nint)target + 40), (FENTETOR_WAVE*)((nint)source + 40));
        *(int*)((nint)target + 84) = *(int*)((nint)source + 84);
        xlz((FENTETOR_WAVE*)((nint)target + 88), (FENTETOR_WAVE*)((nint)source + 88));
        // Copies words at 132, 136, 140 and 144; the next field copied is the double at 152.
        for (int offset = 132; offset < 148; offset += 4) {
            *(int*)((nint)target + offset) = *(int*)((nint)source + offset);
        }
        *(double*)((nint)target + 152) = *(double*)((nint)source + 152);
        return target;
    }

    /// <summary>
    /// Same layout walk as CopySndCoder; the only difference is that xqk, not xlz, handles the two
    /// wave members.
    /// </summary>
    internal static unsafe SND_CODER* CloneSndCoder(SND_CODER* target, SND_CODER* source) {
        for (int offset = 0; offset < 40; offset += 4) {
            *(int*)((nint)target + offset) = *(int*)((nint)source + offset);
        }
        xqk((FENTETOR_WAVE*)((nint)target + 40), (FENTETOR_WAVE*)((nint)source + 40));
        *(int*)((nint)target + 84) = *(int*)((nint)source + 84);
        xqk((FENTETOR_WAVE*)((nint)target + 88), (FENTETOR_WAVE*)((nint)source + 88));
        for (int offset = 132; offset < 148; offset += 4) {
            *(int*)((nint)target + offset) = *(int*)((nint)source + offset);
        }
        *(double*)((nint)target + 152) = *(double*)((nint)source + 152);
        return target;
    }
}
