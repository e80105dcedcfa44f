/*
 * Copies, rebuilds and inspects picture-attribute records stored as raw memory at fixed byte
 * offsets. It also provides checked element access, capacity management and iterators for four
 * pointer-based vectors holding uint, label, graph-parameter and pen entries. A picture attribute
 * is copied by first copying its combined storage params and then assigning each embedded
 * sub-block; a trend-list copy ends by rebuilding its four font structures from the face, size and
 * flag fields just copied. Each vector keeps its allocator at offset 8 and 32-bit first, last and
 * end-of-storage pointers at 12, 16 and 20, and every size, capacity, bounds and iterator check is
 * computed from those three. Iterators hold their position at offset 4 and are tied to a container
 * before they are compared, subtracted or advanced.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
/// <summary>
/// Copies one font parameter block field by field: the string at offset 0, an int at 4, three
/// single-byte flags at 8, 9 and 10, and the font structure at 16. It returns the destination so
/// assignments can be chained. Bytes 11 to 15 are not written.
/// </summary>
internal static TndVO_TrendListAttr.TFontParams* AssignFontParams(TndVO_TrendListAttr.TFontParams* b,TndVO_TrendListAttr.TFontParams* c)
{
AssignString((ATL.NativeCopyHelper*)b,(ATL.NativeCopyHelper*)c);
*(int*)((byte*)b+4)=*(int*)((byte*)c+4);
*(byte*)((byte*)b+8)=*(byte*)((byte*)c+8);
*(byte*)((byte*)b+9)=*(byte*)((byte*)c+9);
*(byte*)((byte*)b+10)=*(byte*)((byte*)c+10);
AssignLogFont((CLogFont*)((byte*)b+16),(CLogFont*)((byte*)c+16));
return(b);
}

/// <summary>
/// The trend-list record holds four font parameter blocks, 128 bytes apart, starting at offsets 24,
/// 152, 280 and 408. Each call rebuilds one block's font structure at block+16 from its face name
/// (block+0), int size (block+4) and three flag bytes (block+8..10). For the first block that is
/// font 40, name 24, size 28 and flags 32 to 34. Each call passes 0u, false and 0 for the remaining
/// arguments.
/// </summary>
internal static void UpdateTrendListFonts(TndVO_TrendListAttr* b)
{
InitLogFont((CLogFont*)((byte*)b+40),GetFontFaceName((ATL.AtlFontRef*)((byte*)b+24)),*(int*)((byte*)b+28),0u,*(byte*)((byte*)b+32)!=0,*(byte*)((byte*)b+33)!=0,*(byte*)((byte*)b+34)!=0,false,0);
InitLogFont((CLogFont*)((byte*)b+168),GetFontFaceName((ATL.AtlFontRef*)((byte*)b+152)),*(int*)((byte*)b+156),0u,*(byte*)((byte*)b+160)!=0,*(byte*)((byte*)b+161)!=0,*(byte*)((byte*)b+162)!=0,false,0);
InitLogFont((CLogFont*)((byte*)b+296),GetFontFaceName((ATL.AtlFontRef*)((byte*)b+280)),*(int*)((byte*)b+284),0u,*(byte*)((byte*)b+288)!=0,*(byte*)((byte*)b+289)!=0,*(byte*)((byte*)b+290)!=0,false,0);
InitLogFont((CLogFont*)((byte*)b+424),GetFontFaceName((ATL.AtlFontRef*)((byte*)b+408)),*(int*)((byte*)b+412),0u,*(byte*)((byte*)b+416)!=0,*(byte*)((byte*)b+417)!=0,*(byte*)((byte*)b+418)!=0,false,0);
}

/// <summary>
/// Writes the default values first and rebuilds the fonts last, so the four font structures pick up
/// the new values. Calling UpdateTrendListFonts before the writes would leave the fonts built from
/// the old sizes.
/// </summary>
internal static void SetTrendListDefaults(TndVO_TrendListAttr* b)
{
*(int*)((byte*)b+16)=16777215;
*(int*)((byte*)b+28)=15;
*(int*)((byte*)b+156)=15;
*(int*)((byte*)b+284)=15;
*(int*)((byte*)b+412)=15;
// The four ints set to 15 above are the size fields of the four font blocks, which is why the
// fonts are rebuilt here.
UpdateTrendListFonts(b);
}

/// <summary>
/// Copies the base storage params, then fills offset 16 and the four font-block size fields from
/// the getter results on the source, and finally rebuilds all four fonts from the copied data. Only
/// the size field of each font block is written here; face names and flag bytes are not copied by
/// this method.
/// </summary>
internal static void CopyTrendListAttr(TndVO_TrendListAttr* b,TndVO_TrendListAttr* @params)
{
// When both pointers are the same object, the method returns before anything is written or
// rebuilt.
if(b==@params)
{
return;
}
// The record's first part is treated as a CStgParams, so the base copy runs before the fields
// stored after it are written.
CopyStgParams((CStgParams*)b,(CStgParams*)@params);
*(int*)((byte*)b+16)=(int)GetTrendListCount(@params);
*(int*)((byte*)b+28)=GetTrendListCountA(@params);
*(int*)((byte*)b+156)=GetTrendListCountA(@params);
*(int*)((byte*)b+284)=GetTrendListCountB(@params);
*(int*)((byte*)b+412)=GetTrendListCountC(@params);
// Runs after every field is written, so the font structures match the new sizes.
UpdateTrendListFonts(b);
}

/// <summary>
/// Thin wrapper that returns the destination so the call can be used in an expression, as
/// CopyPictAttrParts does.
/// </summary>
internal static TndVO_TrendListAttr* AssignTrendListAttr(TndVO_TrendListAttr* b,TndVO_TrendListAttr* c)
{
CopyTrendListAttr(b,c);
return(b);
}

internal static void CopyPictAttrParts(TndVO_PictAttr* b,TndVO_PictAttr* @params)
{
AssignTrendListAttr((TndVO_TrendListAttr*)((byte*)b+32),GetTrendListAttr2(@params));
AssignAxeAttr((TndVO_AxeAttr*)((byte*)b+568),GetAxeAttr2(@params));
AssignPaneAttr((TndVO_PaneAttr*)((byte*)b+768),GetPaneAttr2(@params));
AssignLineAttr((TndVO_LineAttr*)((byte*)b+844),GetLineAttr(@params));
AssignLineAttr((TndVO_LineAttr*)((byte*)b+1128),GetSecondLineAttr(@params));
AssignLabelAttr((TndVO_LabelAttr*)((byte*)b+1416),GetLabelAttr(@params));
AssignLabelAttr((TndVO_LabelAttr*)((byte*)b+1624),GetSecondLabelAttr(@params));
AssignDateTimeAttr((TndVO_DateTimeAttr*)((byte*)b+1832),GetDateTimeAttr2(@params));
CopyBlockAttr((CV_BlockAttr*)((byte*)b+1868),GetBlockAttr(@params));
}

/// <summary>
/// Copies the combined storage params at offset 4 first and then the sub-blocks. Self-assignment
/// returns early, so nothing is copied onto itself.
/// </summary>
internal static void CopyPictAttr(TndVO_PictAttr* b,TndVO_PictAttr* @params)
{
if(b==@params)
{
return;
}
TndVO_PictAttr* c;
// A null source gives a null combined-params source. Otherwise the pointer moves 4 bytes in, to
// where the source's combined params start, matching the destination offset.
if(@params!=(TndVO_PictAttr*)(ulong)(uint)0u)
{
c=(TndVO_PictAttr*)((CStgParams*)((byte*)@params+4));
}
else
{
c=(TndVO_PictAttr*)(ulong)(uint)0u;
}
// Both sides use offset 4, so the combined params land in the same place in the destination as
// they occupy in the source.
CopyCombiParams((CStgCombiParams*)((byte*)b+4),(CStgCombiParams*)c);
CopyPictAttrParts(b,@params);
}

/// <summary>
/// Returns the destination after a full copy, so the caller can chain assignments.
/// </summary>
internal static TndVO_PictAttr* AssignPictAttr(TndVO_PictAttr* b,TndVO_PictAttr* c)
{
CopyPictAttr(b,c);
return(b);
}

/// <summary>
/// Returns the axis sub-block at offset 568, the same memory AssignAxeAttr writes during a copy.
/// Changes made through the interface show up in the record.
/// </summary>
internal static IAxeAttr* GetAxeInterface(TndVO_PictAttr* b)
{
IAxeAttr* c=(IAxeAttr*)((byte*)b+568);
return(c);
}

internal static IPaneAttr* GetPaneInterface(TndVO_PictAttr* b)
{
IPaneAttr* c=(IPaneAttr*)((byte*)b+768);
return(c);
}

/// <summary>
/// Returns the first line sub-block at 844. The second line block at 1128 has no accessor here.
/// </summary>
internal static IGrLineAttr* GetGrLineInterface(TndVO_PictAttr* b)
{
IGrLineAttr* c=(IGrLineAttr*)((byte*)b+844);
return(c);
}

internal static ILabelAttr* GetLabelInterface(TndVO_PictAttr* b)
{
ILabelAttr* c=(ILabelAttr*)((byte*)b+1416);
return(c);
}

/// <summary>
/// The second label block lies 208 bytes after the first (1624 − 1416), the same spacing used by
/// the copy in CopyPictAttrParts.
/// </summary>
internal static ILabelAttr* GetSecondLabelInterface(TndVO_PictAttr* b)
{
ILabelAttr* c=(ILabelAttr*)((byte*)b+1624);
return(c);
}

internal static IBlockAttr* GetBlockInterface(TndVO_PictAttr* b)
{
IBlockAttr* c=(IBlockAttr*)((byte*)b+1868);
return(c);
}

/// <summary>
/// Reads the int at offset 24 and converts it to the enum without range checking. Any stored value
/// comes back unchanged, even one with no named enum member.
/// </summary>
internal static DEVICE_ATTR_TYPE GetDeviceAttrType(TndVO_PictAttr* b)
{
DEVICE_ATTR_TYPE c=(DEVICE_ATTR_TYPE)(*(int*)((byte*)b+24));
return(c);
}

internal static int LoadPictAttr(TndVO_PictAttr* b,IStream* stream)
{
int c=0;
return(c);
}

internal static int SavePictAttr(TndVO_PictAttr* b,IStream* stream)
{
int c=0;
return(c);
}

/// <summary>
/// Rebuilds derived objects for the trend list, axis, pane, both lines and both labels, at the same
/// offsets the copy uses. The date-time block and the block attributes are not touched here.
/// </summary>
internal static void UpdatePictAttrObjects(TndVO_PictAttr* b)
{
UpdateTrendListFonts((TndVO_TrendListAttr*)((byte*)b+32));
UpdateAxeObjects((TndVO_AxeAttr*)((byte*)b+568));
UpdatePaneObjects((TndVO_PaneAttr*)((byte*)b+768));
UpdateLineObjects((TndVO_LineAttr*)((byte*)b+844));
UpdateLineObjects((TndVO_LineAttr*)((byte*)b+1128));
UpdateLabelObjects((TndVO_LabelAttr*)((byte*)b+1416));
UpdateLabelObjects((TndVO_LabelAttr*)((byte*)b+1624));
}

/// <summary>
/// Forwards to the three-argument overload with 0u as the third argument.
/// </summary>
internal static void ResizeUintVector(NativeInterop.UintVector* b,uint _Newsize)
{
ResizeUintVector(b,_Newsize,0u);
}

/// <summary>
/// Size is (last − first) in bytes shifted right by 2, the 4-byte element size. For example, first
/// 0x1000 and last 0x1010 give 16 bytes, which is 4 elements.
/// </summary>
internal static uint UintVectorSize(NativeInterop.UintVector* b)
{
uint c=(uint)(*(int*)((byte*)b+16)-*(int*)((byte*)b+12)>>2);
return(c);
}

/// <summary>
/// An index equal to or above the size is reported through _invalid_parameter_noinfo. The address
/// is then first + index × 4, so index 2 on first 0x1000 gives 0x1008.
/// </summary>
internal static uint* UintVectorAt(NativeInterop.UintVector* b,uint _Pos)
{
if(_Pos>=UintVectorSize(b))
{
_invalid_parameter_noinfo();
}
uint* c=(uint*)(*(int*)((byte*)b+12)+(int)(_Pos*4u));
return(c);
}

/// <summary>
/// Same check and address arithmetic as UintVectorAt; only the name differs.
/// </summary>
internal static uint* UintVectorAtConst(NativeInterop.UintVector* b,uint _Pos)
{
if(_Pos>=UintVectorSize(b))
{
_invalid_parameter_noinfo();
}
uint* c=(uint*)(*(int*)((byte*)b+12)+(int)(_Pos*4u));
return(c);
}

internal static void ResizeLabelCollection(NativeInterop.LabelCollection* b,uint _Newsize)
{
ResizeLabelCollection(b,_Newsize,0u);
}

/// <summary>
/// Uses the same layout as UintVector: 4-byte elements between the first (12) and last (16)
/// pointers.
/// </summary>
internal static uint LabelCollectionSize(NativeInterop.LabelCollection* b)
{
uint c=(uint)(*(int*)((byte*)b+16)-*(int*)((byte*)b+12)>>2);
return(c);
}

internal static uint* LabelCollectionAt(NativeInterop.LabelCollection* b,uint _Pos)
{
if(_Pos>=LabelCollectionSize(b))
{
_invalid_parameter_noinfo();
}
uint* c=(uint*)(*(int*)((byte*)b+12)+(int)(_Pos*4u));
return(c);
}

internal static uint* LabelCollectionAtConst(NativeInterop.LabelCollection* b,uint _Pos)
{
if(_Pos>=LabelCollectionSize(b))
{
_invalid_parameter_noinfo();
}
uint* c=(uint*)(*(int*)((byte*)b+12)+(int)(_Pos*4u));
return(c);
}

/// <summary>
/// Elements are 16 bytes, so the byte span is shifted right by 4. A span of 48 bytes gives 3
/// entries.
/// </summary>
internal static uint GraphParamsVectorSize(NativeInterop.GraphParamsVector* b)
{
uint c=(uint)(*(int*)((byte*)b+16)-*(int*)((byte*)b+12)>>4);
return(c);
}

/// <summary>
/// Entry address is first + index × 16. Index 2 on first 0x2000 gives 0x2020, after the size check.
/// </summary>
internal static TTndVO_GraphParams* GraphParamsVectorAt(NativeInterop.GraphParamsVector* b,uint _Pos)
{
if(_Pos>=GraphParamsVectorSize(b))
{
_invalid_parameter_noinfo();
}
TTndVO_GraphParams* c=(TTndVO_GraphParams*)(*(int*)((byte*)b+12)+(int)(_Pos*16u));
return(c);
}

internal static TTndVO_GraphParams* GraphParamsVectorAtConst(NativeInterop.GraphParamsVector* b,uint _Pos)
{
if(_Pos>=GraphParamsVectorSize(b))
{
_invalid_parameter_noinfo();
}
TTndVO_GraphParams* c=(TTndVO_GraphParams*)(*(int*)((byte*)b+12)+(int)(_Pos*16u));
return(c);
}

/// <summary>
/// Pen entries are 24 bytes, which is not a power of two, so the span is divided by 24 instead of
/// shifted. A span of 72 bytes gives 3 pens.
/// </summary>
internal static uint LogPenVectorSize(NativeInterop.LogPenVector* b)
{
uint c=(uint)((*(int*)((byte*)b+16)-*(int*)((byte*)b+12))/24);
return(c);
}

internal static CLogPen* LogPenVectorAt(NativeInterop.LogPenVector* b,uint _Pos)
{
if(_Pos>=LogPenVectorSize(b))
{
_invalid_parameter_noinfo();
}
// Entry address is first + index × 24, so index 1 on first 0x3000 gives 0x3018.
CLogPen* c=(CLogPen*)(*(int*)((byte*)b+12)+(int)(_Pos*24u));
return(c);
}

/// <summary>
/// A null first pointer means no storage was bought and gives 0. Otherwise capacity is
/// (end-of-storage at 20 − first) &gt;&gt; 2, counted from the storage end rather than from the
/// last used element.
/// </summary>
internal static uint UintVectorCapacity(NativeInterop.UintVector* b)
{
int e;
if(*(int*)((byte*)b+12)==0)
{
e=0;
}
else
{
e=*(int*)((byte*)b+20)-*(int*)((byte*)b+12)>>2;
}
uint c=(uint)(e);
return(c);
}

/// <summary>
/// The end iterator points at the last pointer (offset 16), one past the final element, and is tied
/// to this vector so later checks can compare containers.
/// </summary>
internal static NativeInterop.UintIterator* UintVectorEnd(NativeInterop.UintVector* b,NativeInterop.UintIterator* c)
{
InitUintIterator(c,(uint*)(*(int*)((byte*)b+16)),(NativeInterop._Container_base_aux*)(void*)b);
return(c);
}

/// <summary>
/// Clears all three pointers before anything else, so the vector is empty whenever no storage is
/// taken. A zero capacity returns false and allocates nothing. A capacity above UintVectorMaxSize
/// goes to ThrowUintVectorLength. Otherwise first and last both point to the new block and
/// end-of-storage is first + capacity × 4, so capacity 3 at 0x1000 gives end 0x100C.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static bool UintVectorBuy(NativeInterop.UintVector* b,uint _Capacity)
{
*(int*)((byte*)b+12)=0;
*(int*)((byte*)b+16)=0;
*(int*)((byte*)b+20)=0;
bool c;
if(_Capacity==0u)
{
c=false;
}
else
{
if(UintVectorMaxSize(b)<_Capacity)
{
ThrowUintVectorLength();
}
else
{
*(int*)((byte*)b+12)=(int)AllocateUints((NativeInterop.UintAllocator*)((byte*)b+8),_Capacity);
*(int*)((byte*)b+16)=*(int*)((byte*)b+12);
*(int*)((byte*)b+20)=*(int*)((byte*)b+12)+(int)(_Capacity*4u);
}
c=true;
}
return(c);
}

/// <summary>
/// Fills count elements starting at _Ptr with *_Val and returns the address just past them. For
/// example, _Ptr 0x1000 and count 5 return 0x1014.
/// </summary>
internal static uint* UintVectorFill(NativeInterop.UintVector* b,uint* _Ptr,uint _Count,uint* _Val)
{
FillUints(_Ptr,_Count,_Val,(NativeInterop.UintAllocator*)((byte*)b+8));
uint* c=(uint*)((byte*)_Ptr+_Count*4u);
return(c);
}

/// <summary>
/// Reads and writes nothing and only returns its argument; the allocator carries no state in this
/// code.
/// </summary>
internal static NativeInterop.UintAllocator* InitUintAllocator(NativeInterop.UintAllocator* b)
{
return(b);
}

internal static NativeInterop.UintAllocator* InitUintAllocator(NativeInterop.UintAllocator* b,NativeInterop.UintAllocator* c)
{
return(b);
}

/// <summary>
/// Same rule as UintVectorCapacity: null storage means 0, otherwise (end − first) / 4.
/// </summary>
internal static uint LabelCollectionCapacity(NativeInterop.LabelCollection* b)
{
int e;
if(*(int*)((byte*)b+12)==0)
{
e=0;
}
else
{
e=*(int*)((byte*)b+20)-*(int*)((byte*)b+12)>>2;
}
uint c=(uint)(e);
return(c);
}

internal static NativeInterop.UintBufferIterator* LabelCollectionEnd(NativeInterop.LabelCollection* b,NativeInterop.UintBufferIterator* c)
{
InitUintBufferIterator(c,(uint*)(*(int*)((byte*)b+16)),(NativeInterop._Container_base_aux*)(void*)b);
return(c);
}

/// <summary>
/// Same pattern as UintVectorBuy, but it uses the buffer allocator and ThrowLabelCollectionLength.
/// The pointers are cleared first, zero capacity returns false, and end-of-storage is first +
/// capacity × 4.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static bool LabelCollectionBuy(NativeInterop.LabelCollection* b,uint _Capacity)
{
*(int*)((byte*)b+12)=0;
*(int*)((byte*)b+16)=0;
*(int*)((byte*)b+20)=0;
bool c;
if(_Capacity==0u)
{
c=false;
}
else
{
if(LabelCollectionMaxSize(b)<_Capacity)
{
ThrowLabelCollectionLength();
}
else
{
*(int*)((byte*)b+12)=(int)AllocateBufferUints((NativeInterop.UintBufferAllocator*)((byte*)b+8),_Capacity);
*(int*)((byte*)b+16)=*(int*)((byte*)b+12);
*(int*)((byte*)b+20)=*(int*)((byte*)b+12)+(int)(_Capacity*4u);
}
c=true;
}
return(c);
}

/// <summary>
/// Returns _Ptr + count × 4, the first element not written by the fill.
/// </summary>
internal static uint* LabelCollectionFill(NativeInterop.LabelCollection* b,uint* _Ptr,uint _Count,uint* _Val)
{
FillBufferUints(_Ptr,_Count,_Val,(NativeInterop.UintBufferAllocator*)((byte*)b+8));
uint* c=(uint*)((byte*)_Ptr+_Count*4u);
return(c);
}

internal static NativeInterop.UintBufferAllocator* InitUintBufferAllocator(NativeInterop.UintBufferAllocator* b)
{
return(b);
}

internal static NativeInterop.UintBufferAllocator* InitUintBufferAllocator(NativeInterop.UintBufferAllocator* b,NativeInterop.UintBufferAllocator* c)
{
return(b);
}

/// <summary>
/// Null storage gives 0. Otherwise the byte span to end-of-storage is shifted right by 4 for the
/// 16-byte entries.
/// </summary>
internal static uint GraphParamsVectorCapacity(NativeInterop.GraphParamsVector* b)
{
int e;
if(*(int*)((byte*)b+12)==0)
{
e=0;
}
else
{
e=*(int*)((byte*)b+20)-*(int*)((byte*)b+12)>>4;
}
uint c=(uint)(e);
return(c);
}

internal static NativeInterop.GraphParamsIterator* GraphParamsVectorEnd(NativeInterop.GraphParamsVector* b,NativeInterop.GraphParamsIterator* c)
{
InitGraphParamsIterator(c,(TTndVO_GraphParams*)(*(int*)((byte*)b+16)),(NativeInterop._Container_base_aux*)(void*)b);
return(c);
}

/// <summary>
/// Same buy sequence as the uint vector, sized at 16 bytes per entry. Capacity 2 at 0x2000 gives
/// end-of-storage 0x2020.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static bool GraphParamsVectorBuy(NativeInterop.GraphParamsVector* b,uint _Capacity)
{
*(int*)((byte*)b+12)=0;
*(int*)((byte*)b+16)=0;
*(int*)((byte*)b+20)=0;
bool c;
if(_Capacity==0u)
{
c=false;
}
else
{
if(GraphParamsVectorMaxSize(b)<_Capacity)
{
ThrowGraphParamsLength();
}
else
{
*(int*)((byte*)b+12)=(int)AllocateGraphParams((NativeInterop.AssignForwarderH*)((byte*)b+8),_Capacity);
*(int*)((byte*)b+16)=*(int*)((byte*)b+12);
*(int*)((byte*)b+20)=*(int*)((byte*)b+12)+(int)(_Capacity*16u);
}
c=true;
}
return(c);
}

/// <summary>
/// The return value moves 16 bytes per filled entry, so 3 entries from 0x2000 end at 0x2030.
/// </summary>
internal static TTndVO_GraphParams* GraphParamsVectorFill(NativeInterop.GraphParamsVector* b,TTndVO_GraphParams* _Ptr,uint _Count,TTndVO_GraphParams* _Val)
{
FillGraphParams(_Ptr,_Count,_Val,(NativeInterop.AssignForwarderH*)((byte*)b+8));
TTndVO_GraphParams* c=(TTndVO_GraphParams*)((byte*)_Ptr+_Count*16u);
return(c);
}

internal static NativeInterop.AssignForwarderH* InitGraphParamsAllocator(NativeInterop.AssignForwarderH* b)
{
return(b);
}

internal static NativeInterop.AssignForwarderH* InitGraphParamsAllocator(NativeInterop.AssignForwarderH* b,NativeInterop.AssignForwarderH* c)
{
return(b);
}

/// <summary>
/// Divides the storage span by 24. Null storage gives 0 rather than dividing a zero span.
/// </summary>
internal static uint LogPenVectorCapacity(NativeInterop.LogPenVector* b)
{
int e;
if(*(int*)((byte*)b+12)==0)
{
e=0;
}
else
{
e=(*(int*)((byte*)b+20)-*(int*)((byte*)b+12))/24;
}
uint c=(uint)(e);
return(c);
}

/// <summary>
/// Begin is tied to the first pointer (offset 12), End below to the last pointer (16).
/// InitLogPenIteratorBase requires both to lie within that range.
/// </summary>
internal static NativeInterop.LogPenIterator* LogPenVectorBegin(NativeInterop.LogPenVector* b,NativeInterop.LogPenIterator* c)
{
InitLogPenIterator(c,(CLogPen*)(*(int*)((byte*)b+12)),(NativeInterop._Container_base_aux*)(void*)b);
return(c);
}

internal static NativeInterop.LogPenIterator* LogPenVectorEnd(NativeInterop.LogPenVector* b,NativeInterop.LogPenIterator* c)
{
InitLogPenIterator(c,(CLogPen*)(*(int*)((byte*)b+16)),(NativeInterop._Container_base_aux*)(void*)b);
return(c);
}

/// <summary>
/// Same buy sequence with 24-byte pens, so capacity 4 at 0x3000 gives end-of-storage 0x3060.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static bool LogPenVectorBuy(NativeInterop.LogPenVector* b,uint _Capacity)
{
*(int*)((byte*)b+12)=0;
*(int*)((byte*)b+16)=0;
*(int*)((byte*)b+20)=0;
bool c;
if(_Capacity==0u)
{
c=false;
}
else
{
if(LogPenVectorMaxSize(b)<_Capacity)
{
ThrowLogPenLength();
}
else
{
*(int*)((byte*)b+12)=(int)AllocateLogPens((NativeInterop.AssignForwarderI*)((byte*)b+8),_Capacity);
*(int*)((byte*)b+16)=*(int*)((byte*)b+12);
*(int*)((byte*)b+20)=*(int*)((byte*)b+12)+(int)(_Capacity*24u);
}
c=true;
}
return(c);
}

/// <summary>
/// Returns _Ptr + count × 24, so 2 pens from 0x3000 end at 0x3030.
/// </summary>
internal static CLogPen* LogPenVectorFill(NativeInterop.LogPenVector* b,CLogPen* _Ptr,uint _Count,CLogPen* _Val)
{
FillLogPens(_Ptr,_Count,_Val,(NativeInterop.AssignForwarderI*)((byte*)b+8));
CLogPen* c=(CLogPen*)((byte*)_Ptr+_Count*24u);
return(c);
}

internal static NativeInterop.AssignForwarderI* InitLogPenAllocator(NativeInterop.AssignForwarderI* b)
{
return(b);
}

internal static NativeInterop.AssignForwarderI* InitLogPenAllocator(NativeInterop.AssignForwarderI* b,NativeInterop.AssignForwarderI* c)
{
return(b);
}

internal static NativeInterop.UintIterator* UintVectorBegin(NativeInterop.UintVector* b,NativeInterop.UintIterator* c)
{
InitUintIterator(c,(uint*)(*(int*)((byte*)b+12)),(NativeInterop._Container_base_aux*)(void*)b);
return(c);
}

/// <summary>
/// The limit comes from the allocator at offset 8, which UintVectorBuy checks before allocating.
/// </summary>
internal static uint UintVectorMaxSize(NativeInterop.UintVector* b)
{
uint c=UintAllocatorMaxSize((NativeInterop.UintAllocator*)((byte*)b+8));
return(c);
}

/// <summary>
/// Asks AllocateUintBlock for _Count elements with 0u as the second argument. The allocator
/// argument b is not read.
/// </summary>
internal static uint* AllocateUints(NativeInterop.UintAllocator* b,uint _Count)
{
uint* c=(uint*)(void*)(AllocateUintBlock(_Count,0u));
return(c);
}

internal static NativeInterop.UintBufferIterator* LabelCollectionBegin(NativeInterop.LabelCollection* b,NativeInterop.UintBufferIterator* c)
{
InitUintBufferIterator(c,(uint*)(*(int*)((byte*)b+12)),(NativeInterop._Container_base_aux*)(void*)b);
return(c);
}

internal static uint LabelCollectionMaxSize(NativeInterop.LabelCollection* b)
{
uint c=UintBufferAllocatorMaxSize((NativeInterop.UintBufferAllocator*)((byte*)b+8));
return(c);
}

internal static uint* AllocateBufferUints(NativeInterop.UintBufferAllocator* b,uint _Count)
{
uint* c=(uint*)(void*)(AllocateBufferUintBlock(_Count,0u));
return(c);
}

internal static NativeInterop.GraphParamsIterator* GraphParamsVectorBegin(NativeInterop.GraphParamsVector* b,NativeInterop.GraphParamsIterator* c)
{
InitGraphParamsIterator(c,(TTndVO_GraphParams*)(*(int*)((byte*)b+12)),(NativeInterop._Container_base_aux*)(void*)b);
return(c);
}

internal static uint GraphParamsVectorMaxSize(NativeInterop.GraphParamsVector* b)
{
uint c=GraphParamsAllocatorMaxSize((NativeInterop.AssignForwarderH*)((byte*)b+8));
return(c);
}

/// <summary>
/// Returns the block from AllocateGraphParamsBlock directly, without the void-pointer cast used by
/// the other allocators.
/// </summary>
internal static TTndVO_GraphParams* AllocateGraphParams(NativeInterop.AssignForwarderH* b,uint _Count)
{
TTndVO_GraphParams* c=AllocateGraphParamsBlock(_Count,0u);
return(c);
}

internal static uint LogPenVectorMaxSize(NativeInterop.LogPenVector* b)
{
uint c=LogPenAllocatorMaxSize((NativeInterop.AssignForwarderI*)((byte*)b+8));
return(c);
}

internal static CLogPen* AllocateLogPens(NativeInterop.AssignForwarderI* b,uint _Count)
{
CLogPen* c=(CLogPen*)(void*)(AllocateLogPenBlock(_Count,0u));
return(c);
}

/// <summary>
/// Fills in the base part of the iterator, which checks the pointer against the container, and
/// returns the same iterator.
/// </summary>
internal static NativeInterop.UintIterator* InitUintIterator(NativeInterop.UintIterator* b,uint* _Ptr,NativeInterop._Container_base_aux* _Pvector)
{
InitUintIteratorBase((NativeInterop.UintIteratorBase*)(void*)b,_Ptr,_Pvector);
return(b);
}

/// <summary>
/// Both iterators have to belong to the same container. The result is the byte distance shifted
/// right by 2, so positions 0x1010 and 0x1000 give 4, and swapping them gives −4.
/// </summary>
internal static int UintIteratorDifference(NativeInterop.UintIteratorBase* b,NativeInterop.UintIteratorBase* _Right)
{
if(!IteratorHasContainer((NativeInterop._Iterator_base_aux*)(void*)b)||!IteratorSameContainer((NativeInterop._Iterator_base_aux*)(void*)b,(NativeInterop._Iterator_base_aux*)(void*)_Right))
{
_invalid_parameter_noinfo();
}
int c=*(int*)((byte*)b+4)-*(int*)((byte*)_Right+4)>>2;
return(c);
}

internal static NativeInterop.UintBufferIterator* InitUintBufferIterator(NativeInterop.UintBufferIterator* b,uint* _Ptr,NativeInterop._Container_base_aux* _Pvector)
{
InitUintBufferIteratorBase((NativeInterop.UintBufferIteratorBase*)(void*)b,_Ptr,_Pvector);
return(b);
}

internal static int UintBufferIteratorDifference(NativeInterop.UintBufferIteratorBase* b,NativeInterop.UintBufferIteratorBase* _Right)
{
if(!IteratorHasContainer((NativeInterop._Iterator_base_aux*)(void*)b)||!IteratorSameContainer((NativeInterop._Iterator_base_aux*)(void*)b,(NativeInterop._Iterator_base_aux*)(void*)_Right))
{
_invalid_parameter_noinfo();
}
int c=*(int*)((byte*)b+4)-*(int*)((byte*)_Right+4)>>2;
return(c);
}

internal static NativeInterop.GraphParamsIterator* InitGraphParamsIterator(NativeInterop.GraphParamsIterator* b,TTndVO_GraphParams* _Ptr,NativeInterop._Container_base_aux* _Pvector)
{
InitGraphParamsIteratorBase((NativeInterop.GraphParamsIteratorBase*)(void*)b,_Ptr,_Pvector);
return(b);
}

/// <summary>
/// The byte distance is shifted right by 4 for 16-byte entries, so 0x2030 − 0x2000 gives 3.
/// </summary>
internal static int GraphParamsIteratorDifference(NativeInterop.GraphParamsIteratorBase* b,NativeInterop.GraphParamsIteratorBase* _Right)
{
if(!IteratorHasContainer((NativeInterop._Iterator_base_aux*)(void*)b)||!IteratorSameContainer((NativeInterop._Iterator_base_aux*)(void*)b,(NativeInterop._Iterator_base_aux*)(void*)_Right))
{
_invalid_parameter_noinfo();
}
int c=*(int*)((byte*)b+4)-*(int*)((byte*)_Right+4)>>4;
return(c);
}

internal static NativeInterop.LogPenIterator* InitLogPenIterator(NativeInterop.LogPenIterator* b,CLogPen* _Ptr,NativeInterop._Container_base_aux* _Pvector)
{
InitLogPenIteratorBase((NativeInterop.LogPenIteratorBase*)(void*)b,_Ptr,_Pvector);
return(b);
}

/// <summary>
/// The byte distance is divided by 24, so 0x3030 − 0x3000 gives 2 pens.
/// </summary>
internal static int LogPenIteratorDifference(NativeInterop.LogPenIteratorBase* b,NativeInterop.LogPenIteratorBase* _Right)
{
if(!IteratorHasContainer((NativeInterop._Iterator_base_aux*)(void*)b)||!IteratorSameContainer((NativeInterop._Iterator_base_aux*)(void*)b,(NativeInterop._Iterator_base_aux*)(void*)_Right))
{
_invalid_parameter_noinfo();
}
int c=(*(int*)((byte*)b+4)-*(int*)((byte*)_Right+4))/24;
return(c);
}

/// <summary>
/// Returns the negation of LogPenIteratorEqual, so it inherits that method's container checks.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static bool LogPenIteratorNotEqual(NativeInterop.LogPenIteratorBase* b,NativeInterop.LogPenIteratorBase* _Right)
{
int e;
if(!LogPenIteratorEqual(b,_Right))
{
e=1;
}
else
{
e=0;
}
bool c=e!=0;
return(c);
}

/// <summary>
/// Returns a fixed limit. The branch that would give 1 is never taken because the constant is above
/// zero. 1073741823 × 4 = 4294967292, so a full request still fits the unsigned byte arithmetic in
/// the buy methods.
/// </summary>
internal static uint UintAllocatorMaxSize(NativeInterop.UintAllocator* b)
{
uint c=1073741823u;
uint h;
if(0u<c)
{
h=c;
}
else
{
h=1u;
}
uint e=h;
return(e);
}

internal static uint UintBufferAllocatorMaxSize(NativeInterop.UintBufferAllocator* b)
{
uint c=1073741823u;
uint h;
if(0u<c)
{
h=c;
}
else
{
h=1u;
}
uint e=h;
return(e);
}

/// <summary>
/// 268435455 × 16 = 4294967280, the largest entry count whose byte size stays within 32 unsigned
/// bits.
/// </summary>
internal static uint GraphParamsAllocatorMaxSize(NativeInterop.AssignForwarderH* b)
{
uint c=268435455u;
uint h;
if(0u<c)
{
h=c;
}
else
{
h=1u;
}
uint e=h;
return(e);
}

/// <summary>
/// 178956970 × 24 = 4294967280, so the largest allowed pen count also keeps its byte size within 32
/// unsigned bits.
/// </summary>
internal static uint LogPenAllocatorMaxSize(NativeInterop.AssignForwarderI* b)
{
uint c=178956970u;
uint h;
if(0u<c)
{
h=c;
}
else
{
h=1u;
}
uint e=h;
return(e);
}

/// <summary>
/// Delegates the bounds-checked move to UintIteratorBaseAdvance and returns the same iterator for
/// chaining.
/// </summary>
internal static NativeInterop.UintIterator* UintIteratorAdvance(NativeInterop.UintIterator* b,int _Off)
{
UintIteratorBaseAdvance((NativeInterop.UintIteratorBase*)(void*)b,_Off);
return(b);
}

/// <summary>
/// Resets the iterator's root part first. It then requires a non-null container and a pointer
/// between the container's first (12) and last (16), one-past-the-end included, before it adopts
/// the container and stores the pointer at offset 4. With first 0x1000 and last 0x1010, 0x1010 is
/// accepted and 0x1014 is reported.
/// </summary>
internal static NativeInterop.UintIteratorBase* InitUintIteratorBase(NativeInterop.UintIteratorBase* b,uint* _Ptr,NativeInterop._Container_base_aux* _Pvector)
{
InitUintIteratorRoot((NativeInterop.UintIteratorRoot*)(void*)b);
if(_Pvector==(NativeInterop._Container_base_aux*)(ulong)(uint)0u||(uint)(*(int*)((byte*)_Pvector+12))>(uint)_Ptr||!((uint)_Ptr<=(uint)(*(int*)((byte*)_Pvector+16))))
{
_invalid_parameter_noinfo();
}
AdoptIterator((NativeInterop._Iterator_base_aux*)(void*)b,_Pvector);
*(int*)((byte*)b+4)=(int)(uint)_Ptr;
return(b);
}

[return: MarshalAs(UnmanagedType.U1)]
internal static bool UintIteratorNotEqual(NativeInterop.UintIteratorBase* b,NativeInterop.UintIteratorBase* _Right)
{
int e;
if(!UintIteratorEqual(b,_Right))
{
e=1;
}
else
{
e=0;
}
bool c=e!=0;
return(c);
}

internal static NativeInterop.UintBufferIterator* UintBufferIteratorAdvance(NativeInterop.UintBufferIterator* b,int _Off)
{
UintBufferIteratorBaseAdvance((NativeInterop.UintBufferIteratorBase*)(void*)b,_Off);
return(b);
}

/// <summary>
/// Applies the same reset, range check and adoption as InitUintIteratorBase to the label
/// collection's iterator.
/// </summary>
internal static NativeInterop.UintBufferIteratorBase* InitUintBufferIteratorBase(NativeInterop.UintBufferIteratorBase* b,uint* _Ptr,NativeInterop._Container_base_aux* _Pvector)
{
InitUintBufferIteratorRoot((NativeInterop.UintBufferIteratorRoot*)(void*)b);
if(_Pvector==(NativeInterop._Container_base_aux*)(ulong)(uint)0u||(uint)(*(int*)((byte*)_Pvector+12))>(uint)_Ptr||!((uint)_Ptr<=(uint)(*(int*)((byte*)_Pvector+16))))
{
_invalid_parameter_noinfo();
}
AdoptIterator((NativeInterop._Iterator_base_aux*)(void*)b,_Pvector);
*(int*)((byte*)b+4)=(int)(uint)_Ptr;
return(b);
}

[return: MarshalAs(UnmanagedType.U1)]
internal static bool UintBufferIteratorNotEqual(NativeInterop.UintBufferIteratorBase* b,NativeInterop.UintBufferIteratorBase* _Right)
{
int e;
if(!UintBufferIteratorEqual(b,_Right))
{
e=1;
}
else
{
e=0;
}
bool c=e!=0;
return(c);
}

internal static NativeInterop.GraphParamsIterator* GraphParamsIteratorAdvance(NativeInterop.GraphParamsIterator* b,int _Off)
{
GraphParamsIteratorBaseAdvance((NativeInterop.GraphParamsIteratorBase*)(void*)b,_Off);
return(b);
}

/// <summary>
/// The range check uses raw addresses, so a GraphParams pointer only has to lie between first and
/// last, with no check that it sits on a 16-byte entry boundary.
/// </summary>
internal static NativeInterop.GraphParamsIteratorBase* InitGraphParamsIteratorBase(NativeInterop.GraphParamsIteratorBase* b,TTndVO_GraphParams* _Ptr,NativeInterop._Container_base_aux* _Pvector)
{
InitGraphParamsIteratorRoot((NativeInterop.GraphParamsIteratorRoot*)(void*)b);
if(_Pvector==(NativeInterop._Container_base_aux*)(ulong)(uint)0u||(uint)(*(int*)((byte*)_Pvector+12))>(uint)_Ptr||!((uint)_Ptr<=(uint)(*(int*)((byte*)_Pvector+16))))
{
_invalid_parameter_noinfo();
}
AdoptIterator((NativeInterop._Iterator_base_aux*)(void*)b,_Pvector);
*(int*)((byte*)b+4)=(int)(uint)_Ptr;
return(b);
}

[return: MarshalAs(UnmanagedType.U1)]
internal static bool GraphParamsIteratorNotEqual(NativeInterop.GraphParamsIteratorBase* b,NativeInterop.GraphParamsIteratorBase* _Right)
{
int e;
if(!GraphParamsIteratorEqual(b,_Right))
{
e=1;
}
else
{
e=0;
}
bool c=e!=0;
return(c);
}

internal static NativeInterop.LogPenIterator* LogPenIteratorAdvance(NativeInterop.LogPenIterator* b,int _Off)
{
LogPenIteratorBaseAdvance((NativeInterop.LogPenIteratorBase*)(void*)b,_Off);
return(b);
}

/// <summary>
/// Same root reset, container range check and adoption for pen iterators, with the position stored
/// at offset 4.
/// </summary>
internal static NativeInterop.LogPenIteratorBase* InitLogPenIteratorBase(NativeInterop.LogPenIteratorBase* b,CLogPen* _Ptr,NativeInterop._Container_base_aux* _Pvector)
{
InitLogPenIteratorRoot((NativeInterop.LogPenIteratorRoot*)(void*)b);
if(_Pvector==(NativeInterop._Container_base_aux*)(ulong)(uint)0u||(uint)(*(int*)((byte*)_Pvector+12))>(uint)_Ptr||!((uint)_Ptr<=(uint)(*(int*)((byte*)_Pvector+16))))
{
_invalid_parameter_noinfo();
}
AdoptIterator((NativeInterop._Iterator_base_aux*)(void*)b,_Pvector);
*(int*)((byte*)b+4)=(int)(uint)_Ptr;
return(b);
}

/// <summary>
/// Both iterators have to share a container. Equality then compares only the stored positions at
/// offset 4.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static bool LogPenIteratorEqual(NativeInterop.LogPenIteratorBase* b,NativeInterop.LogPenIteratorBase* _Right)
{
if(!IteratorHasContainer((NativeInterop._Iterator_base_aux*)(void*)b)||!IteratorSameContainer((NativeInterop._Iterator_base_aux*)(void*)b,(NativeInterop._Iterator_base_aux*)(void*)_Right))
{
_invalid_parameter_noinfo();
}
int e;
if(*(int*)((byte*)b+4)==*(int*)((byte*)_Right+4))
{
e=1;
}
else
{
e=0;
}
bool c=e!=0;
return(c);
}

/// <summary>
/// The root and core layers each pass the same pointer one level down until InitIteratorBase sets
/// up the shared iterator base.
/// </summary>
internal static NativeInterop.UintIteratorRoot* InitUintIteratorRoot(NativeInterop.UintIteratorRoot* b)
{
InitUintIteratorCore((NativeInterop.UintIteratorCore*)(void*)b);
return(b);
}

internal static NativeInterop.UintBufferIteratorRoot* InitUintBufferIteratorRoot(NativeInterop.UintBufferIteratorRoot* b)
{
InitUintBufferIteratorCore((NativeInterop.UintBufferIteratorCore*)(void*)b);
return(b);
}

internal static NativeInterop.GraphParamsIteratorRoot* InitGraphParamsIteratorRoot(NativeInterop.GraphParamsIteratorRoot* b)
{
InitGraphParamsIteratorCore((NativeInterop.GraphParamsIteratorCore*)(void*)b);
return(b);
}

internal static NativeInterop.LogPenIteratorRoot* InitLogPenIteratorRoot(NativeInterop.LogPenIteratorRoot* b)
{
InitLogPenIteratorCore((NativeInterop.LogPenIteratorCore*)(void*)b);
return(b);
}

internal static NativeInterop.UintIteratorCore* InitUintIteratorCore(NativeInterop.UintIteratorCore* b)
{
InitIteratorBase((NativeInterop._Iterator_base_aux*)(void*)b);
return(b);
}

internal static NativeInterop.UintBufferIteratorCore* InitUintBufferIteratorCore(NativeInterop.UintBufferIteratorCore* b)
{
InitIteratorBase((NativeInterop._Iterator_base_aux*)(void*)b);
return(b);
}

internal static NativeInterop.GraphParamsIteratorCore* InitGraphParamsIteratorCore(NativeInterop.GraphParamsIteratorCore* b)
{
InitIteratorBase((NativeInterop._Iterator_base_aux*)(void*)b);
return(b);
}

internal static NativeInterop.LogPenIteratorCore* InitLogPenIteratorCore(NativeInterop.LogPenIteratorCore* b)
{
InitIteratorBase((NativeInterop._Iterator_base_aux*)(void*)b);
return(b);
}

/// <summary>
/// Requires the iterator to have a container. The target position is the current one plus _Off × 4
/// bytes and has to stay within first..last of that container; only then is it stored. From
/// first+8, _Off −3 would reach first−4 and is reported.
/// </summary>
internal static NativeInterop.UintIteratorBase* UintIteratorBaseAdvance(NativeInterop.UintIteratorBase* b,int _Off)
{
if(!IteratorHasContainer((NativeInterop._Iterator_base_aux*)(void*)b))
{
_invalid_parameter_noinfo();
}
if((uint)(*(int*)((byte*)b+4)+_Off*4)>(uint)(*(int*)((byte*)GetIteratorContainer((NativeInterop._Iterator_base_aux*)(void*)b)+16))||(uint)(*(int*)((byte*)b+4)+_Off*4)<(uint)(*(int*)((byte*)GetIteratorContainer((NativeInterop._Iterator_base_aux*)(void*)b)+12)))
{
_invalid_parameter_noinfo();
}
*(int*)((byte*)b+4)=*(int*)((byte*)b+4)+_Off*4;
return(b);
}

/// <summary>
/// Checks containers before comparing, so two iterators from different vectors are reported instead
/// of being compared.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static bool UintIteratorEqual(NativeInterop.UintIteratorBase* b,NativeInterop.UintIteratorBase* _Right)
{
if(!IteratorHasContainer((NativeInterop._Iterator_base_aux*)(void*)b)||!IteratorSameContainer((NativeInterop._Iterator_base_aux*)(void*)b,(NativeInterop._Iterator_base_aux*)(void*)_Right))
{
_invalid_parameter_noinfo();
}
int e;
if(*(int*)((byte*)b+4)==*(int*)((byte*)_Right+4))
{
e=1;
}
else
{
e=0;
}
bool c=e!=0;
return(c);
}

/// <summary>
/// Same bounded move as UintIteratorBaseAdvance, 4 bytes per step, checked against the label
/// collection's first and last pointers.
/// </summary>
internal static NativeInterop.UintBufferIteratorBase* UintBufferIteratorBaseAdvance(NativeInterop.UintBufferIteratorBase* b,int _Off)
{
if(!IteratorHasContainer((NativeInterop._Iterator_base_aux*)(void*)b))
{
_invalid_parameter_noinfo();
}
if((uint)(*(int*)((byte*)b+4)+_Off*4)>(uint)(*(int*)((byte*)GetIteratorContainer((NativeInterop._Iterator_base_aux*)(void*)b)+16))||(uint)(*(int*)((byte*)b+4)+_Off*4)<(uint)(*(int*)((byte*)GetIteratorContainer((NativeInterop._Iterator_base_aux*)(void*)b)+12)))
{
_invalid_parameter_noinfo();
}
*(int*)((byte*)b+4)=*(int*)((byte*)b+4)+_Off*4;
return(b);
}

[return: MarshalAs(UnmanagedType.U1)]
internal static bool UintBufferIteratorEqual(NativeInterop.UintBufferIteratorBase* b,NativeInterop.UintBufferIteratorBase* _Right)
{
if(!IteratorHasContainer((NativeInterop._Iterator_base_aux*)(void*)b)||!IteratorSameContainer((NativeInterop._Iterator_base_aux*)(void*)b,(NativeInterop._Iterator_base_aux*)(void*)_Right))
{
_invalid_parameter_noinfo();
}
int e;
if(*(int*)((byte*)b+4)==*(int*)((byte*)_Right+4))
{
e=1;
}
else
{
e=0;
}
bool c=e!=0;
return(c);
}

/// <summary>
/// Each step moves 16 bytes. From first, _Off 2 lands at first+32, which is accepted only when last
/// is at least that far.
/// </summary>
internal static NativeInterop.GraphParamsIteratorBase* GraphParamsIteratorBaseAdvance(NativeInterop.GraphParamsIteratorBase* b,int _Off)
{
if(!IteratorHasContainer((NativeInterop._Iterator_base_aux*)(void*)b))
{
_invalid_parameter_noinfo();
}
if((uint)(*(int*)((byte*)b+4)+_Off*16)>(uint)(*(int*)((byte*)GetIteratorContainer((NativeInterop._Iterator_base_aux*)(void*)b)+16))||(uint)(*(int*)((byte*)b+4)+_Off*16)<(uint)(*(int*)((byte*)GetIteratorContainer((NativeInterop._Iterator_base_aux*)(void*)b)+12)))
{
_invalid_parameter_noinfo();
}
*(int*)((byte*)b+4)=*(int*)((byte*)b+4)+_Off*16;
return(b);
}
}
