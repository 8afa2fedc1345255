public interface IInput
{
	void 	UpdateInput ();		//Наклоны телефона (-float до +float)
	
	/// <summary>
	/// Takes the current X position and returns the new one from the tilt.
	/// </summary>
	float	NewXPos (float oldXpos);	//Наклоны телефона смещение влево\вправо. Задавать текущую X позицию
	
	bool 	SpeedUp ();					//Ускорение

	bool	Jump ();		//Прыжок из колеи
}
