/*
 * Holds the sign-in counts from the server, request messages for the sign-in and guidance paths,
 * and SignInData. SignInData keeps a reference to one S2C_SignData, so its setters write straight
 * into that shared object. The static sign-in list is rebuilt on each read.
 */
using UnityEngine;
using System.Collections.Generic;

public class S2C_SignData
{
	public int totalSign;

	public int signed;

	public int maxSigned;
	public int vipSingedTotal;
	public int vipSignAdd;
}
public class C2S_SignInTotleDays : C2SMessageBase
{
	public override string GetUrl()
	{
		return "signin/returnSignInfo";
	}
}
public class C2S_SignIn : C2SMessageBase
{
	public override string GetUrl()
	{
		return "signin/signIn";
	}
}
public class C2S_SignInAdd : C2SMessageBase
{
	public override string GetUrl ()
	{
		return "signin/signInAdd";
	}
}
public class C2S_GuidanceIndex : C2SMessageBase
{
	public int rookie;

	/// <summary>
	/// The index given here is carried in rookie for game/getRookiePackage.
	/// </summary>
	public C2S_GuidanceIndex (int _index)
	{
		rookie = _index;
	}
	
	public override string GetUrl ()
	{
		return "game/getRookiePackage";
	}
}
/// <summary>
/// 签到数据
/// </summary>
public class SignInData
{
	private readonly S2C_SignData signInData;
	
	public SignInData(S2C_SignData _data) 
	{
		signInData = _data;
	}
	public int HaveSignInDays
	{ 
		get { return signInData.totalSign; } 
		set { signInData.totalSign = value; }
	}
	public bool IsSigned
	{
		get
		{
			// Only a signed value of exactly 1 counts as signed, so 0, 2 or -1 all give false.
			if (signInData.signed == 1)
			{
				return true;
			}
			return false;
		}
	}

	public int VipSignTimes
	{
		get { return signInData.vipSingedTotal; }
		set { signInData.vipSingedTotal = value; }
	}

	public int MaxSignTimes
	{
		get { return signInData.maxSigned; }
		set { signInData.maxSigned = value; }
	}

	public int MaxVipSignAdd
	{
		get { return signInData.vipSignAdd; }
		set { signInData.vipSignAdd = value; }
	}

	public List<StaticSignInData> StaticSignInDataLst
	{
		get { return GetStaticData(); }
	}

	private List<StaticSignInData> GetStaticData()
	{
		List<StaticSignInData> lst = new List<StaticSignInData>();
		// Reads keys 1 through Count in order, so the table's keys must run without gaps from 1;
		// keys 1, 2 and 3 give a list of three.
		for (int i = 1; i <= CoreStaticDataManager.instance.m_dicStaticSignInData.Count; i++)
		{
			lst.Add(CoreStaticDataManager.instance.m_dicStaticSignInData[i]);
		}
		return lst;
	}
}
