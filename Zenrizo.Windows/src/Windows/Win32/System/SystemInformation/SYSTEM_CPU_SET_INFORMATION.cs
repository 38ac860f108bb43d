/*
 * Mirrors the native CPU set record as nested structs and explicit-layout unions, so one entry can
 * be read and written field by field. The outer struct holds a size, a type tag and a union whose
 * only declared member is the CpuSet payload. That payload packs four flag bits and a four-bit
 * reserved field into one byte. The byte can be read whole as AllFlags or bit by bit through the
 * _bitfield accessors. The flag properties on the payload and on the inner union only forward to
 * those accessors, so setting Parked at the top edits the same byte AllFlags reads.
 */
namespace Windows.Win32.System.SystemInformation;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct SYSTEM_CPU_SET_INFORMATION
{
    internal uint Size;

    /// <summary>
    /// Tells which union member is meaningful; CpuSet is the only member declared, so Anonymous is
    /// read as CpuSet.
    /// </summary>
    internal CPU_SET_INFORMATION_TYPE Type;

    internal _Anonymous_e__Union Anonymous;

    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal struct _Anonymous_e__Union
    {
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        internal _CpuSet_e__Struct CpuSet;

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
        internal struct _CpuSet_e__Struct
        {
            internal uint Id;

            internal ushort Group;

            internal byte LogicalProcessorIndex;

            internal byte CoreIndex;

            internal byte LastLevelCacheIndex;

            internal byte NumaNodeIndex;

            internal byte EfficiencyClass;

            internal _Anonymous1_e__Union Anonymous1;

            internal _Anonymous2_e__Union Anonymous2;

            internal ulong AllocationTag;

            /// <summary>
            /// These payload-level properties reach _bitfield through two nested value types, so a
            /// write changes whatever storage holds this struct; setting a flag on a copy leaves
            /// the original entry unchanged.
            /// </summary>
            internal bool Parked
            {
                readonly get { return this.Anonymous1.Anonymous.Parked; }
                set { this.Anonymous1.Anonymous.Parked = value; }
            }

            internal bool Allocated
            {
                readonly get { return this.Anonymous1.Anonymous.Allocated; }
                set { this.Anonymous1.Anonymous.Allocated = value; }
            }

            internal bool AllocatedToTargetProcess
            {
                readonly get { return this.Anonymous1.Anonymous.AllocatedToTargetProcess; }
                set { this.Anonymous1.Anonymous.AllocatedToTargetProcess = value; }
            }

            internal bool RealTime
            {
                readonly get { return this.Anonymous1.Anonymous.RealTime; }
                set { this.Anonymous1.Anonymous.RealTime = value; }
            }

            internal byte ReservedFlags
            {
                readonly get { return this.Anonymous1.Anonymous.ReservedFlags; }
                set { this.Anonymous1.Anonymous.ReservedFlags = value; }
            }

            /// <summary>
            /// AllFlags and the one-byte Anonymous struct both sit at offset 0, so AllFlags is
            /// exactly _bitfield. E.g. AllFlags = 0x25 reads as Parked and AllocatedToTargetProcess
            /// true, Allocated and RealTime false, and ReservedFlags 2.
            /// </summary>
            [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
            internal struct _Anonymous1_e__Union
            {
                [global::System.Runtime.InteropServices.FieldOffset(0)]
                internal byte AllFlags;

                [global::System.Runtime.InteropServices.FieldOffset(0)]
                internal _Anonymous_e__Struct Anonymous;

                /// <summary>
                /// These forward one level down into Anonymous, the struct that overlays AllFlags.
                /// </summary>
                internal bool Parked
                {
                    readonly get { return this.Anonymous.Parked; }
                    set { this.Anonymous.Parked = value; }
                }

                internal bool Allocated
                {
                    readonly get { return this.Anonymous.Allocated; }
                    set { this.Anonymous.Allocated = value; }
                }

                internal bool AllocatedToTargetProcess
                {
                    readonly get { return this.Anonymous.AllocatedToTargetProcess; }
                    set { this.Anonymous.AllocatedToTargetProcess = value; }
                }

                internal bool RealTime
                {
                    readonly get { return this.Anonymous.RealTime; }
                    set { this.Anonymous.RealTime = value; }
                }

                internal byte ReservedFlags
                {
                    readonly get { return this.Anonymous.ReservedFlags; }
                    set { this.Anonymous.ReservedFlags = value; }
                }

                [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
                internal struct _Anonymous_e__Struct
                {
                    /// <summary>
                    /// Bit 0 is Parked, bit 1 Allocated, bit 2 AllocatedToTargetProcess, bit 3
                    /// RealTime, and bits 4 to 7 hold ReservedFlags.
                    /// </summary>
                    internal byte _bitfield;

                    internal bool Parked
                    {
                        // Each flag getter masks its single bit and tests for nonzero, so the
                        // other bits never affect the result.
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                        readonly get { return (this._bitfield & 0x1) != 0; }
                        // Setting ORs the mask in and clearing ANDs with its complement, then the
                        // int result is narrowed back to byte; all other bits are kept. E.g.
                        // _bitfield 0x0B with Parked set false becomes 0x0A.
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                        set { this._bitfield = (byte)(value ? (this._bitfield | 0x1) : (this._bitfield & ~0x1)); }
                    }

                    internal bool Allocated
                    {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                        readonly get { return (this._bitfield & 0x2) != 0; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                        set { this._bitfield = (byte)(value ? (this._bitfield | 0x2) : (this._bitfield & ~0x2)); }
                    }

                    internal bool AllocatedToTargetProcess
                    {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                        readonly get { return (this._bitfield & 0x4) != 0; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                        set { this._bitfield = (byte)(value ? (this._bitfield | 0x4) : (this._bitfield & ~0x4)); }
                    }

                    internal bool RealTime
                    {
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                        readonly get { return (this._bitfield & 0x8) != 0; }
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                        set { this._bitfield = (byte)(value ? (this._bitfield | 0x8) : (this._bitfield & ~0x8)); }
                    }

                    internal byte ReservedFlags
                    {
                        // Shifts the high nibble down and masks it, giving 0 to 15; e.g. _bitfield
                        // 0xA3 yields 0x0A.
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                        readonly get { return (byte)((this._bitfield >> 4) & 0xF); }
                        // Keeps the low four flag bits and puts the low four bits of value in the
                        // high nibble; higher bits of value are dropped, so 0x1F stores as 0xF.
                        // E.g. _bitfield 0x05 with value 3 becomes 0x35.
                        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                        set { this._bitfield = (byte)((this._bitfield & 0xF) | (byte)((value & 0xF) << 4)); }
                    }
                }
            }

            /// <summary>
            /// Reserved and SchedulingClass share offset 0, so SchedulingClass overlays one byte of
            /// Reserved (the low byte on little-endian hardware), and writing either one changes
            /// the other.
            /// </summary>
            [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
            internal struct _Anonymous2_e__Union
            {
                [global::System.Runtime.InteropServices.FieldOffset(0)]
                internal uint Reserved;

                [global::System.Runtime.InteropServices.FieldOffset(0)]
                internal byte SchedulingClass;
            }
        }
    }
}
