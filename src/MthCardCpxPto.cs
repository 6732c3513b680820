/*
 * Pairs a card name with its definition and draws them as one GUI label row.
 */
using UnityEngine;

public class MthCardCpxPto
{
	public string m_CardName;	
	public string m_Definition;
	
	public MthCardCpxPto()
	{}
	
	public void OnGUI(int num, int ypos) {
		GUI.Label(new Rect(100, ypos + num*25 , 400, 25), m_CardName+" = "+ m_Definition);
	}
}
