/*
 * Holds one lesson content record, filled from a Hashtable by reading fixed keys through
 * PR_Utility parsers.
 */
using UnityEngine;
using System.Collections;
using AldaRex;

public class ContentInfo 
{
	//"chapter_num" : 1,
	//"lesson_num" : 1,
	//"content_id" : "001",
	//"text_id" : "001",
	//"title" : "Lesson 1",
	//"content_eng" : "Nice 2 meet u"
	//"content_mm" : "ဝိုင္

	public int		ChapterNum;
	public int		LessonNum;
	public string	ContentID;
	public string	TextID;
	public string	Title;
	public string	ContentEng;
	public string	ContentMM;

	/// <summary>
	/// The constructor only delegates to SetData, which can also refill an existing instance.
	/// </summary>
	public ContentInfo (Hashtable data)
	{
		SetData(data);
	}

	public void SetData (Hashtable data)
	{
		// Numbers arrive as doubles and the int cast truncates, so 2.9 becomes 2.
		ChapterNum	=	(int)PR_Utility.ParseDouble(data, "chapter_num");
		LessonNum	=	(int)PR_Utility.ParseDouble(data, "lesson_num");
		ContentID	=	PR_Utility.ParseString(data, "content_id");
		TextID		=	PR_Utility.ParseString(data, "text_id");
		Title		=	PR_Utility.ParseString(data, "title");
		ContentEng	=	PR_Utility.ParseString(data, "content_eng");
		ContentMM	=	PR_Utility.ParseString(data, "content_mm");
	}
}
