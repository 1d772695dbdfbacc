using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Server-to-client message with a saved PvP info record; its layout is the same as
/// M2A_SavePVPInfo.
/// </summary>
public class M2C_SavePVPInfo : ProtocolBase
{
/// <summary>
/// M2C_DB_PVPINFO_DATA, the member of M2C_SAVEPVPINFO
/// </summary>
public M2C_DB_PVPINFO_DATA pvpInfoData = new M2C_DB_PVPINFO_DATA();
/// <summary>
/// Constructor for M2C_SAVEPVPINFO
/// </summary>
public M2C_SavePVPInfo()
	: base()
{
	// Sets the type ID written when packID is true.
	ID = ProtocolID.M2C_SavePVPInfo;
}
/// <summary>
/// Pack message M2C_SAVEPVPINFO to BinaryPacker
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
	// The nested record has no ID of its own, and the unpack side passes false to match.
	packer.PackProtocolBase(pvpInfoData, false);
}

///<summary>
/// Unpack M2C_SAVEPVPINFO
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
	// Records how far the reader got.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

	// The false flag matches the packing side, so no ID is expected before the record.
	pvpInfoData = Unpacker.GetProtocolBase<M2C_DB_PVPINFO_DATA>(false);
}

/// <summary>
/// get M2C_SAVEPVPINFO as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		retStr = "{" + retStr + "},";
	}
	// The braces around the record let ParseProtocol find where it ends.
	retStr += "{" + pvpInfoData.ToString() + "}" + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input succeeds and leaves pvpInfoData unchanged.
	if(p == string.Empty) return true;

if(p[0] == '{')
{
	p = p.Substring(1);
	if(!base.DefaultParse(ref p))
	{
		return false;
	}
	// Drops the text up to and including the first "}," after the base block.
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
