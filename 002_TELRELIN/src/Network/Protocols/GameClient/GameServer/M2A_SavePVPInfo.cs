using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Message from M to A that carries one PvP info record to be saved.
/// </summary>
public class M2A_SavePVPInfo : ProtocolBase
{
/// <summary>
/// M2C_DB_PVPINFO_DATA, the member of M2A_SAVEPVPINFO
/// </summary>
public M2C_DB_PVPINFO_DATA pvpInfoData = new M2C_DB_PVPINFO_DATA();
/// <summary>
/// Constructor for M2A_SAVEPVPINFO
/// </summary>
public M2A_SavePVPInfo()
	: base()
{
	// Sets the type ID written when packID is true.
	ID = ProtocolID.M2A_SavePVPInfo;
}
/// <summary>
/// Pack message M2A_SAVEPVPINFO to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// The optional 4-byte ID comes before the nested record.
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
	// The nested record is packed without its own ID, so the reader must also pass false.
	packer.PackProtocolBase(pvpInfoData, false);
}

///<summary>
/// Unpack M2A_SAVEPVPINFO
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
	// Records the read position after the nested record.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

	// The false flag must match the packing side; otherwise the reader would treat the record's
	// first 4 bytes as an ID.
	pvpInfoData = Unpacker.GetProtocolBase<M2C_DB_PVPINFO_DATA>(false);
}

/// <summary>
/// get M2A_SAVEPVPINFO as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		retStr = "{" + retStr + "},";
	}
	// The nested record is put in braces so that ParseProtocol can read it as one unit.
	retStr += "{" + pvpInfoData.ToString() + "}" + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input returns true and keeps the current pvpInfoData.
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
if(!ProtocolBase.ParseProtocol<M2C_DB_PVPINFO_DATA>(ref p, out pvpInfoData))
{
	return false;
}
return true;
}
}
}
