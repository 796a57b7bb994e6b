/*
 * Declares DemoScene, a SceneBase subclass with an empty constructor and no members of its own.
 */
using UnityEngine;

using Scene;

using Draw;
using Data;

namespace BoxDemo
{
	public class DemoScene : SceneBase
	{
		public DemoScene()
		{
		}

	}
}
