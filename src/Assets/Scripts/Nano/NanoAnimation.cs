/*
 * Awake builds a child object named Model that carries an Animation component. Each public motion
 * method passes a fixed clip name to PlayMotion, which records it in strCurName and plays it on
 * that component. Motions therefore work only after Awake has run.
 */
using UnityEngine;

// A nano's motions, played on its model; strCurName is the clip playing.
public class NanoAnimation : MonoBehaviour
{
	public GameObject pModel;
	public string strCurName;

	void Awake()
	{
		pModel = new GameObject("Model");
		pModel.transform.parent = transform;
		pModel.AddComponent(typeof(Animation));
	}

	private void PlayMotion(string strName)
	{
		strCurName = strName;
		// Reads back the Animation added in Awake through Unity's legacy component accessor.
		pModel.animation.Play(strName);
	}

	public void Call()
	{
		PlayMotion("call");
	}

	public void Happy()
	{
		PlayMotion("happy");
	}

	public void Sad()
	{
		PlayMotion("sad");
	}

	public void Hide()
	{
		PlayMotion("hide");
	}

	public void SetStandMotion()
	{
		PlayMotion("stand");
	}

	public void Skill1()
	{
		PlayMotion("skill1");
	}

	public void Skill2()
	{
		PlayMotion("skill2");
	}

	public void Skill3()
	{
		PlayMotion("skill3");
	}
}
