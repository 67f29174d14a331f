using System.Collections.Generic;
using UnityEngine;

public delegate int ConditionDelegate( sEventConditionState pState );

public enum eCondition
{
	eC_Combat,
}

// Cool-time keys: 6..8 are the nano wheel's skills, item cool times are keyed by the item id.
public enum eGAME_CONDITION_MOTION
{
	WARPRTCALL = 1,
}

// Game conditions (on/off with an end check called every frame) and cool times.
public class GameCondition
{
	private static Dictionary<eCondition, sEventConditionState> dicCondition = new Dictionary<eCondition, sEventConditionState>();
	private static Dictionary<int, float> dicCoolStart = new Dictionary<int, float>();
	private static Dictionary<int, float> dicCoolMax = new Dictionary<int, float>();
	private static Texture texCoolShade;

	public static void SetGameCondition( eCondition eCon, bool bOn )
	{
		SetGameCondition( eCon, bOn, null, null );
	}

	public static void SetGameCondition( eCondition eCon, bool bOn, ConditionDelegate endFunc, object[] values )
	{
		if( bOn )
		{
			sEventConditionState pState = new sEventConditionState();
			pState.EndFunc = endFunc;
			pState.ValueList = values;
			dicCondition[eCon] = pState;
		}
		else
		{
			dicCondition.Remove( eCon );
		}
	}

	public static bool IsEventCondition( eCondition eCon )
	{
		return dicCondition.ContainsKey( eCon );
	}

	// The delegate switches its condition off when it ends (and then returns 1).
	public static void UpdateGameCondition()
	{
		List<eCondition> listOn = new List<eCondition>( dicCondition.Keys );
		foreach( eCondition eCon in listOn )
		{
			sEventConditionState pState;
			if( dicCondition.TryGetValue( eCon, out pState ) && pState.EndFunc != null && pState.EndFunc( pState ) == 1 )
				dicCondition.Remove( eCon );
		}
	}

	public static void SetCoolTime( int iKey, float fMax )
	{
		dicCoolStart[iKey] = Time.time;
		dicCoolMax[iKey] = fMax;
	}

	public static bool IsCoolTime( int iKey )
	{
		return dicCoolStart.ContainsKey( iKey ) && Time.time - dicCoolStart[iKey] < dicCoolMax[iKey];
	}

	public static float GetCoolTime( int iKey )
	{
		float fStart;
		dicCoolStart.TryGetValue( iKey, out fStart );
		return fStart;
	}

	public static float GetCoolTimeMax( int iKey )
	{
		float fMax;
		dicCoolMax.TryGetValue( iKey, out fMax );
		return fMax;
	}

	public static bool IsCallCoolTime( int iKey )
	{
		return IsCoolTime( iKey );
	}

	// Shades the part of the slot whose cool time is left and writes the seconds left.
	public static void QuickItemCool( Rect rect, int iItemID )
	{
		if( !IsCoolTime( iItemID ) )
			return;

		if( texCoolShade == null )
			texCoolShade = AssetLoader.Load( "GUI/CoolShade.png", typeof(Texture) ) as Texture;

		float fLeft = GetCoolTimeMax( iItemID ) - ( Time.time - GetCoolTime( iItemID ) );
		float fRatio = fLeft / GetCoolTimeMax( iItemID );
		GUI.DrawTexture( new Rect( rect.x, rect.y + rect.height * ( 1.0f - fRatio ), rect.width, rect.height * fRatio ), texCoolShade );
		GUI.Label( rect, ( (int)fLeft + 1 ).ToString() );
	}
}
