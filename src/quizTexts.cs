/*
 * Holds debriefing texts as two string arrays, with no behaviour.
 */
using UnityEngine;

class quizTexts
{

	public string[] debriefing;
	public string[] totalDebriefing;

	                                    
}
