/*
 * Plays a train arrival intro. TrainComeIn puts the train layer at x = -11 and the camera at
 * (-2.3, -1.3), adds TrainComeInFun and CameraMoveFun to fun, and starts a GameRunner that runs
 * fun each tick. The train eases in toward -0.85 while the camera waits 1.5 seconds, then pans
 * right to 2.3. WaitFun then waits 0.5 seconds and fires OnComplete. The runner stops on the first
 * tick where fun is empty.
 */
using UnityEngine;
using System;

public class TrainComeInMovice {
	private EventDispatcher<EventData> onCompleteDispatcher;
	public EventDispatcher<EventData> OnComplete {
		get {
			// Created on first access; WaitFun dispatches only if this has happened.
			if (onCompleteDispatcher == null)
			{
				onCompleteDispatcher = new EventDispatcher<EventData>();
			}
			return onCompleteDispatcher;
		}
	}

	CitySC sc;

	public TrainComeInMovice (CitySC _sc)
	{
		sc = _sc;
		runner = new GameRunner(OnRunnerHandle,0);
	}

	public void TrainComeIn()
	{
		Vector3 vec =sc.trainLayer.localPosition;
		vec.x = -11;
		sc.trainLayer.localPosition = vec;
		fun+=TrainComeInFun;

		camWaitTIme = 1.5f;

		vec = Camera.main.transform.localPosition;
		vec.x = -2.3f;
		vec.y  = -1.3f;
		Camera.main.transform.localPosition = vec;
		sc.AlignmentBgLayer(vec);
		fun+=CameraMoveFun;

		runner.Start();
	}

	event Action fun;

	private void OnRunnerHandle(float t)
	{
		if (fun == null)
		{
			runner.Stop();
		}else{
			fun();
		}
	}

	void TrainComeInFun()
	{
		Vector3 vec =sc.trainLayer.localPosition;
		// Speed grows with the distance to 0, so the train slows as it arrives. At -11 it moves 5
		// units per second, at -5.5 it moves 2.5, and near -0.85 it moves about 0.39.
		float moveDir = (0-vec.x)/11f*5f;
		vec.x += moveDir * Time.deltaTime;
		if (vec.x >= -0.85f)
		{
			vec.x = -0.85f;
			fun-=TrainComeInFun;
		}
		sc.trainLayer.localPosition = vec;
	}

	void CameraMoveFun()
	{
		// Counts down camWaitTIme, which WaitFun later reuses for its own 0.5 second delay.
		if (camWaitTIme >= 0)
		{
			camWaitTIme -= Time.deltaTime;
		}else{
			Vector3 vec = Camera.main.transform.localPosition;
			// Pans at one unit per second, so going from -2.3 to 2.3 takes about 4.6 seconds.
			vec.x += Time.deltaTime;
			sc.AlignmentBgLayer(vec);
			if (vec.x >= 2.3f)
			{
				vec.x = 2.3f;
				fun-=CameraMoveFun;
				fun+=WaitFun;
				camWaitTIme = 0.5f;
			}
			Camera.main.transform.localPosition = vec;
		}
	}

	void WaitFun()
	{
		if (camWaitTIme >= 0)
		{
			camWaitTIme -= Time.deltaTime;
		}else{
			fun-=WaitFun;
			if (onCompleteDispatcher != null)
			{
				onCompleteDispatcher.Dispatcher(null);
			}
		}
	}
	GameRunner runner;
	float camWaitTIme;
}
