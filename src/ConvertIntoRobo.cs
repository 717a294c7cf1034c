/*
 * When a trigger tagged EnemyArea is entered, the assigned robot controller is told to transform.
 */
using UnityEngine;

public class ConvertIntoRobo : MonoBehaviour {

	public RobotTransformController RobotTransform_Controller;
	

	void OnTriggerEnter(Collider other)
	{

		if (other.gameObject.tag == "EnemyArea") 
		{
			RobotTransform_Controller.convertToTransform(true);
		}

	}





}
