using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Server-to-client reply that carries a list of transaction IDs for an iOS purchase.
/// </summary>
public class M2C_InAppBillingForIOS : ProtocolBase
{
/// <summary>
/// string[], the member of M2C_INAPPBILLING
/// </summary>
public string[] pTransactionIDs = new string[0];
/// <summary>
/// Constructor for M2C_INAPPBILLING
/// </summary>
public M2C_InAppBillingForIOS()
	: base()
{
	// Fixes the message type that DefaultPack writes when packID is true.
	ID = ProtocolID.M2C_InAppBillingForIOS;
}
/// <summary>
/// Pack message M2C_INAPPBILLING to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// The optional 4-byte ID comes before the members, so packing and unpacking must use the same
	// flag.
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
	// The array is the only field after the base fields, and UnpackMembers must read it back in
	// the same place.
	packer.PackArray(pTransactionIDs);
}

///<summary>
/// Unpack M2C_INAPPBILLING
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
	// Records the number of bytes read, so trailing data in the buffer can be found.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

	pTransactionIDs = Unpacker.GetArray_string();
}

/// <summary>
/// get M2C_INAPPBILLING as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		// Base output is put in braces so that DefaultParse can strip it as a unit.
		retStr = "{" + retStr + "},";
	}
	retStr += ProtocolBase.ArrayToString(pTransactionIDs) + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input returns true without changing pTransactionIDs.
	if(p == string.Empty) return true;

if(p[0] == '{')
{
	p = p.Substring(1);
	if(!base.DefaultParse(ref p))
	{
		return false;
	}
	// Drops everything up to and including the first "}," left after base parsing.
	int index = p.IndexOf("},");
	if(index >= 0)
	{
		p = p.Substring(index+2);
	}
}
if(!ProtocolBase.ParseArray(ref p, out pTransactionIDs))
{
	return false;
}
return true;
}
}
}
