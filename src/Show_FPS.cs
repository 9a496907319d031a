/*
 * Counts frames in windows of about one second and draws three labels: the last window's count, a
 * running average and a snapshot of that average taken every 40 seconds.
 */
using UnityEngine;

public class Show_FPS : MonoBehaviour {

	private float timeA ;
	
	public  int      fps ;
	public  int      lastFPS;
	public  float    avgFPS  = 0 ;
	
	public float    fixFPS = 0 ;
	public float    timeAtFixFPS ;
	
	public GUIStyle     textStyle ;
	
	
	void Start(){
		timeA = Time.timeSinceLevelLoad ;
	}
	
	void Update() {
		if ( Time.timeSinceLevelLoad - timeA <= 1 ){
			fps ++ ;
		}else{
			lastFPS 	= 1+fps;
			// Each new count is averaged with the previous average, e.g. an average of 60 and a
			// count of 40 give 50; the first count becomes the average.
			avgFPS	= (avgFPS==0) ? lastFPS : (avgFPS + lastFPS) / 2;
			timeA = Time.timeSinceLevelLoad ;
			fps = 0;
		}
		
		if( Time.timeSinceLevelLoad > 40f + timeAtFixFPS ) {
			timeAtFixFPS = Time.timeSinceLevelLoad ;
			fixFPS = avgFPS ;
		}
	}
	
	void OnGUI(){
		GUI.Label( new Rect( 30 , Screen.height - 30  , 330 , 330 ) , "FPS :" + lastFPS	, textStyle)	;
		GUI.Label( new Rect( 30 , Screen.height - 60  , 330 , 330 ) , "avgFPS :" + avgFPS	, textStyle);
		GUI.Label( new Rect( 30 , Screen.height - 90  , 330 , 330 ) , "fixFPS :" + fixFPS + ":" + timeAtFixFPS + "sec"
			,textStyle) ;
	}
}
