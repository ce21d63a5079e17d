/*
 * Plain holder for one tab's button, label, active and inactive visuals, panel, toggle callback
 * and a bool-returning enable check.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ToggleTab
{
	public Button m_TabBtn;
	public Text m_TabText;
	public Image m_ActiveObj;
	public GameObject m_NoActiveObj;
	public GameObject m_TabPanel;
	public Action m_ToggleAction;

	public float m_ProtectTime = 0;

	public ToggleEnableAction m_ToggleEnableAction;

	public delegate bool ToggleEnableAction ();
}
