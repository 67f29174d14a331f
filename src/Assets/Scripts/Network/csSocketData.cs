using System;
using System.Runtime.InteropServices;

// One packet: its type and a body holding sequential-layout structs (Marshal).
// On the wire: a 4-byte length of what follows, the 4-byte type, the body (little-endian).
public class csSocketData
{
	int iType;
	/// <summary>
	/// Empty by default, so ToBytes before InitPacket still gives an 8-byte packet with length 4.
	/// </summary>
	byte[] arrBody = new byte[0];

	public void InitPacket( int size, int type )
	{
		iType = type;
		arrBody = new byte[size];
	}

	public void InitPacket( int size, uint type )
	{
		InitPacket(size, (int)type);
	}

	public int GetPacketType()
	{
		return iType;
	}

	public void SetStruct( object s )
	{
		SetStruct(s, 0);
	}

	public void SetStruct( object s, int offset )
	{
		// The struct must fit in arrBody from offset on; size the body with InitPacket first.
		byte[] arrStruct = new byte[Marshal.SizeOf(s)];
		GCHandle handle = GCHandle.Alloc(arrStruct, GCHandleType.Pinned);
		try { Marshal.StructureToPtr(s, handle.AddrOfPinnedObject(), false); }
		finally { handle.Free(); }
		Array.Copy(arrStruct, 0, arrBody, offset, arrStruct.Length);
	}

	// A body shorter than T (a short packet) leaves the rest of T zero.
	public T GetStructT<T>( int offset )
	{
		byte[] arrStruct = new byte[Marshal.SizeOf(typeof(T))];
		// With a 6-byte body, an 8-byte T and offset 4, only 2 bytes are copied.
		Array.Copy(arrBody, offset, arrStruct, 0, Math.Max(0, Math.Min(arrStruct.Length, arrBody.Length - offset)));
		GCHandle handle = GCHandle.Alloc(arrStruct, GCHandleType.Pinned);
		try { return Marshal.PtrToStructure<T>(handle.AddrOfPinnedObject()); }
		finally { handle.Free(); }
	}

	public byte[] ToBytes()
	{
		byte[] arrPacket = new byte[8 + arrBody.Length];
		// The length counts the type and the body, not itself. A 12-byte body gives length 16 in a
		// 20-byte packet.
		BitConverter.GetBytes(4 + arrBody.Length).CopyTo(arrPacket, 0);
		BitConverter.GetBytes(iType).CopyTo(arrPacket, 4);
		arrBody.CopyTo(arrPacket, 8);
		return arrPacket;
	}

	public static csSocketData FromBytes( int type, byte[] body )
	{
		csSocketData packet = new csSocketData();
		packet.iType = type;
		// The array is kept as given, not copied, so later writes to it show in the packet.
		packet.arrBody = body;
		return packet;
	}
}
