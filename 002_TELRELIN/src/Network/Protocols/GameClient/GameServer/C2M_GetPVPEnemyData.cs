using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Client-to-server request for PvP opponent data, chosen by a one-byte type.
/// </summary>
public class C2M_GetPVPEnemyData : ProtocolBase
{
/// <summary>
/// byte, the member of C2M_GETPVPENEMYDATA
/// </summary>
public byte cType = 0;
/// <summary>
/// Constructor for C2M_GETPVPENEMYDATA
/// </summary>
public C2M_GetPVPEnemyData()
	: base()
{
	// Sets the type ID written when packID is true.
	ID = ProtocolID.C2M_GetPVPEnemyData;
}
/// <summary>
/// Pack message C2M_GETPVPENEMYDATA to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// The optional 4-byte ID comes before cType.
	if(packID)
	{
		packer.PackU32((uint)ID);
	}
	PackMembers(ref packer);
	Data = packer.GetBuffer();
}
/// <summary>
/// Pack the member of this class
/// </summary>
/// <param name="packer">
/// participant packer
/// </param>
public override void PackMembers(ref BinaryPacker packer)
{
	base.PackMembers(ref packer);
	// cType takes two bytes in the binary form, as every 8-bit value does.
	packer.Pack_byte(cType);
}

///<summary>
/// Unpack C2M_GETPVPENEMYDATA
/// </summary>
/// <param name="UnpackData">the packed data</param>
/// <param name="unpackID">whether unpack ID or not</param>
public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
{
	BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
	if(unpackID)
	{
		ID = (ProtocolID)unpacker.GetU32();
	}
	UnpackMembers(ref unpacker);
	// Records how many bytes were read.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

	cType = Unpacker.Get_byte();
}

/// <summary>
/// get C2M_GETPVPENEMYDATA as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		retStr = "{" + retStr + "},";
	}
	// cType is written in lowercase hex, so 10 becomes "a"; the parser must read it back as hex.
	retStr += cType.ToString("x") + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input returns true and leaves cType unchanged.
	if(p == string.Empty) return true;

if(p[0] == '{')
{
	p = p.Substring(1);
	if(!base.DefaultParse(ref p))
	{
		return false;
	}
	// Skips past the base block's closing "},".
	int index = p.IndexOf("},");
	if(index >= 0)
	{
		p = p.Substring(index+2);
	}
}
if(!ProtocolBase.ParseByte(ref p, ref cType))
{
	return false;
}
return true;
}
}
}
