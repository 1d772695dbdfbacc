using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Client-to-server message that lists the PvP team members to take out and to put in, as 64-bit
/// IDs.
/// </summary>
public class C2M_UpdatePVPMember : ProtocolBase
{
/// <summary>
/// int64[], the member of C2M_UPDATEPVPMEMBER
/// </summary>
public long[] lOutPVPMember = new long[0];
/// <summary>
/// int64[], the member of C2M_UPDATEPVPMEMBER
/// </summary>
public long[] lInPVPMember = new long[0];
/// <summary>
/// Constructor for C2M_UPDATEPVPMEMBER
/// </summary>
public C2M_UpdatePVPMember()
	: base()
{
	// Sets the type ID written when packID is true.
	ID = ProtocolID.C2M_UpdatePVPMember;
}
/// <summary>
/// Pack message C2M_UPDATEPVPMEMBER to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// The optional 4-byte ID comes before the two arrays.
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
	// The "out" array is written before the "in" array; swapping these would swap the lists on the
	// receiving side.
	packer.PackArray(lOutPVPMember);
	packer.PackArray(lInPVPMember);
}

///<summary>
/// Unpack C2M_UPDATEPVPMEMBER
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
	// Stores the number of bytes read, so data after this message can be found.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

	lOutPVPMember = Unpacker.GetArray_int64();
	lInPVPMember = Unpacker.GetArray_int64();
}

/// <summary>
/// get C2M_UPDATEPVPMEMBER as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		// Base output is wrapped in braces for DefaultParse to skip.
		retStr = "{" + retStr + "},";
	}
	retStr += ProtocolBase.ArrayToString(lOutPVPMember) + ",";
	retStr += ProtocolBase.ArrayToString(lInPVPMember) + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input counts as success, and both arrays keep their current contents.
	if(p == string.Empty) return true;

if(p[0] == '{')
{
	p = p.Substring(1);
	if(!base.DefaultParse(ref p))
	{
		return false;
	}
	int index = p.IndexOf("},");
	if(index >= 0)
	{
		p = p.Substring(index+2);
	}
}
// The two arrays are read in the same order they are written: out, then in.
if(!ProtocolBase.ParseArray(ref p, out lOutPVPMember))
{
	return false;
}
if(!ProtocolBase.ParseArray(ref p, out lInPVPMember))
{
	return false;
}
return true;
}
}
}
