// Stand-in for the OPTPiX SpriteStudio 5 player (a renderer, not served by any registry): nothing is drawn. An
// animation plays for a fixed time per loop and then reports that it has ended; parts, textures and colours are state.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The root of a SpriteStudio animation object.</summary>
public class Script_SpriteStudio_Root : MonoBehaviour
{
	public enum PlayStyle { NO_CHANGE = -1, NORMAL = 0, PINGPONG = 1 }

	/// <summary>Animation frames per second and per loop of every animation.</summary>
	const float FramesPerSecond = 60, FramesPerLoop = 30;

	readonly List<string> _animations = new List<string>();
	readonly List<string> _parts = new List<string>();
	readonly HashSet<int> _hiddenParts = new HashSet<int>();
	readonly Dictionary<int, Texture2D> _textures = new Dictionary<int, Texture2D>();
	Library_SpriteStudio.Control.ColorBlendOverwrite _colorBlend;
	int _animation;
	int _loopsLeft;
	float _frame;
	float _rate = 1;
	bool _playing;

	public float RateOpacity { get; set; } = 1;

	public int FrameNoNow => (int)_frame;

	public int IndexGetAnimation(string AnimationName) => IndexOf(_animations, AnimationName);

	public int IDGetParts(string PartsName) => IndexOf(_parts, PartsName);

	static int IndexOf(List<string> names, string name)
	{
		if (!names.Contains(name))
			names.Add(name);
		return names.IndexOf(name);
	}

	/// <summary>Plays animation <paramref name="No"/> (-1: the current one) <paramref name="TimesPlay"/> times (0: for ever, -1: once).</summary>
	public bool AnimationPlay(int No = -1, int TimesPlay = -1, int FrameInitial = -1, float RateTime = 0, PlayStyle KindStylePlay = PlayStyle.NO_CHANGE, string LabelStart = "", int FrameOffsetStart = int.MinValue, string LabelEnd = "", int FrameOffsetEnd = int.MaxValue)
	{
		if (No >= 0)
			_animation = No;
		_loopsLeft = TimesPlay < 0 ? 1 : TimesPlay;
		_frame = FrameInitial < 0 ? 0 : FrameInitial % FramesPerLoop;
		if (RateTime != 0)
			_rate = RateTime;
		_playing = true;
		return true;
	}

	public bool AnimationCheckPlay() => _playing;

	public void AnimationStop() => _playing = false;

	public bool HideSetForce(int IDParts, bool FlagSwitch, bool FlagSetChild = false, bool FlagSetInstance = false)
	{
		if (FlagSwitch)
			_hiddenParts.Add(IDParts);
		else
			_hiddenParts.Remove(IDParts);
		return true;
	}

	public bool TextureChangeTableMaterial(int IndexTexture, Texture2D DataTexture)
	{
		_textures[IndexTexture] = DataTexture;
		return true;
	}

	public Library_SpriteStudio.Control.ColorBlendOverwrite DataGetColorBlendOverwrite() =>
		_colorBlend ?? (_colorBlend = new Library_SpriteStudio.Control.ColorBlendOverwrite());

	public void DataReleaseColorBlendOverwrite() => _colorBlend = null;

	void Update()
	{
		if (!_playing)
			return;
		_frame += Time.deltaTime * FramesPerSecond * System.Math.Abs(_rate);
		while (_playing && _frame >= FramesPerLoop)
		{
			if (_loopsLeft == 1)
			{
				_frame = FramesPerLoop - 1;
				_playing = false;
			}
			else
			{
				_frame -= FramesPerLoop;
				if (_loopsLeft > 1)
					_loopsLeft--;
			}
		}
	}
}

namespace Library_SpriteStudio.Control
{
	public enum KindColorOperation { NON, MIX, ADD, SUB, MUL }

	/// <summary>A colour laid over the whole animation.</summary>
	public class ColorBlendOverwrite
	{
		public KindColorOperation Operation { get; private set; }
		public Color Color { get; private set; }

		public void SetOverall(KindColorOperation Operation, ref Color Data)
		{
			this.Operation = Operation;
			Color = Data;
		}
	}
}

namespace Library_SpriteStudio.Utility
{
	public static class Parts
	{
		/// <summary>The animation root on the object or below it.</summary>
		public static Script_SpriteStudio_Root RootGetChild(this GameObject InstanceGameObject) =>
			InstanceGameObject.GetComponentInChildren<Script_SpriteStudio_Root>(true);
	}
}
