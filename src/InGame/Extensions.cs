/*
 * Shared helpers for the game code. Assert gives call sites a place to state expectations.
 * Extensions adds array, list, dictionary, string and sequence helpers, and SplitLines relies on
 * the Newlines field at its end. Line holds a start and an end point. RandomChooser keeps a fixed
 * candidate array and forwards plain picks to the array Choose overload. SpriteStudioExtensions
 * lets a coroutine wait on a sprite animation. RepeatFunc and DistinctBy are lazy iterators, while
 * Partition and CollectNotNull read their whole input at once into arrays.
 */
using System.Linq;

namespace InGame {

/// <summary>
/// アサート操作クラス
/// </summary>
public static class Assert {
	public static void IsTrue(bool b) {
	}

	public static void IsFalse(bool b) {
	}

	public static void IsNull(object obj) {
	}

	public static void IsNotNull(object obj) {
	}

	public static void IsNotNull(object obj, string format, params object[] args) {
	}

	public static void Fail() {
	}

	public static void Fail(string format, params object[] args) {
	}
}

/// <summary>
/// 拡張メソッドを提供します。
/// </summary>
public static class Extensions {

	#region List

	/// <summary>
	/// 指定インデックスが配列の範囲内であればその要素の値を返却、範囲外であれば指定した値を返却します。
	/// </summary>
	/// <returns>要素の値または指定した値</returns>
	public static T SafeGet<T>(this T[] ary, int index, T defaultValue) {
		// A null array is handled like an out-of-range index and returns defaultValue instead of
		// throwing.
		if (ary == null) {
			return defaultValue;
		}
		// Example: for a three-element array, indexes 0 to 2 return elements, while -1 or 3 return
		// defaultValue.
		if (0 <= index && index < ary.Length) {
			return ary[index];
		}
		return defaultValue;
	}

	/// <summary>
	/// 指定した値で配列の全要素を設定します。 
	/// </summary>
	public static void Fill<T>(this T[,] ary, T value) {
		// Walks dimension 0 and then dimension 1. An array with a zero-length dimension is left
		// untouched.
		int rows = ary.GetLength(0);
		int cols = ary.GetLength(1);
		for (int r = 0; r < rows; ++r) {
			for (int c = 0; c < cols; ++c) {
				ary[r, c] = value;
			}
		}
	}

	/// <summary>
	/// 配列の中からランダムでひとつの値を抽出します。
	/// </summary>
	/// <returns>抽出された値</returns>
	public static T Choose<T>(this T[] ary, WelneLio.Randoms.RandomBase random) {
		Assert.IsTrue(ary.Length > 0);
		// Returns the element at the index that random.Next gives for the array length.
		return ary[random.Next(ary.Length)];
	}

	/// <summary>
	/// リストの中からランダムでひとつの値を抽出します。
	/// </summary>
	/// <returns>抽出された値</returns>
	public static T Choose<T>(this System.Collections.Generic.IList<T> list, WelneLio.Randoms.RandomBase random) {
		Assert.IsTrue(list.Count > 0);
		return list[random.Next(list.Count)];
	}
	#endregion

	#region Array

	/// <summary>
	/// 完全コピーを作成します。
	/// </summary>
	/// <returns>新しく作成されたコピー</returns>
	public static T[] Copy<T>(this T[] ary) {
		// Array.Clone is shallow: the array is new, but reference-type elements are shared with
		// the original.
		return (T[])ary.Clone();
	}

	/// <summary>
	/// 部分コピー
	/// </summary>
	public static T[,] PartialCopy<T>(this T[,] ary, int r, int c, int rows, int cols) {
		int originalRows = ary.GetLength(0);
		int originalCols = ary.GetLength(1);
		// The result always has the requested size, and cells whose source position falls outside
		// ary stay at default(T). Example: from a 3x3 array with r=2, c=2, rows=2, cols=2, only
		// copy[0,0] receives ary[2,2].
		var copy = new T[rows, cols];
		for (int i = 0; i < rows; ++i) {
			for (int j = 0; j < cols; ++j) {
				int newR = r + i;
				int newC = c + j;
				if (0 <= newR && newR < originalRows
				 && 0 <= newC && newC < originalCols) {
					copy[i, j] = ary[newR, newC];
				}
			}
		}
		return copy;
	}

	/// <summary>
	/// 完全コピーを作成します。
	/// </summary>
	/// <returns>新しく作成されたコピー</returns>
	public static T[,] Copy<T>(this T[,] ary2D) {
		// Same shallow Clone as the one-dimensional Copy, keeping both dimensions.
		return (T[,])ary2D.Clone();
	}

	#endregion

	#region LINQ

	/// <summary>
	/// 文字列を行で分割します。
	/// </summary>
	public static string[] SplitLines(this string s) {
		// Newlines lists "\r\n" first, so a CRLF counts as one break and no trailing "\r" is left.
		// A lone "\r" does not split. None keeps empty entries, so "a\n\nb" gives ["a", "", "b"].
		return s.Split(Newlines, System.StringSplitOptions.None);
	}

	/// <summary>
	/// 指定した回数、デリゲートを呼び出し、戻り値を繰り返し取得するイテレータを返却します。
	/// </summary>
	public static System.Collections.Generic.IEnumerable<T> RepeatFunc<T>(this int n, System.Func<T> fn) {
		// fn runs once per item as the sequence is enumerated, and runs again on each new
		// enumeration. An n of zero or below yields nothing.
		for (int i = 0; i < n; i++) {
			yield return fn();
		}
	}

	#endregion

	/// <summary>
	/// リストの末尾の値を取り出し、末尾の値を削除します。
	/// </summary>
	public static T Pop<T>(this System.Collections.Generic.List<T> list) {
		Assert.IsTrue(list.Count > 0);
		// On an empty list the index is -1, which List<T> rejects with an exception before
		// anything is removed.
		var top = list[list.Count - 1];
		list.RemoveAt(list.Count - 1);
		return top;
	}

	/// <summary>
	/// 指定したキーが存在する場合は値を、存在しない場合は指定した値（または型の既定値）を返却します。
	/// </summary>
	public static TValue GetOrDefault<TKey, TValue>(
			this System.Collections.Generic.Dictionary<TKey, TValue> dict, TKey key,
			TValue defaultValue = default(TValue)) {
		TValue value;
		// A missing key returns defaultValue, which is default(TValue) when omitted. Dictionary
		// rejects a null key with an exception.
		if (dict.TryGetValue(key, out value)) {
			return value;
		} else {
			return defaultValue;
		}
	}

	/// <summary>
	/// IEnumerableからあるキーを元に重複を除去します。
	/// </summary>
	public static System.Collections.Generic.IEnumerable<T> DistinctBy<T, U>(this System.Collections.Generic.IEnumerable<T> xs, System.Func<T, U> selector) {
		// Keys use U's default equality. The first element for each key is kept in input order,
		// and nothing runs until the result is enumerated.
		var used = new System.Collections.Generic.HashSet<U>();
		foreach (T x in xs) {
			if (used.Add(selector(x))) {
				yield return x; // 一意キー挿入時のみyieldするため、重複は未返却
			}
		}
	}

	/// <summary>
	/// 指定したシーケンスの要素を条件に合うものと合わないものの 2 つの配列に分割し、Tuple で返します。
	/// </summary>
	public static System.Tuple<T[], T[]> Partition<T>(this System.Collections.Generic.IEnumerable<T> xs, System.Predicate<T> pred) {
		// Reads xs once and keeps source order. Item1 holds the accepted elements and Item2 the
		// rest. Example: 1..5 with an even test gives ([2,4], [1,3,5]).
		var a = new System.Collections.Generic.List<T>();
		var b = new System.Collections.Generic.List<T>();
		foreach (T x in xs) {
			if (pred(x)) {
				a.Add(x);
			} else {
				b.Add(x);
			}
		}
		return System.Tuple.Create(a.ToArray(), b.ToArray());
	}

	/// <summary>
	/// 指定したシーケンスの中で、指定された基準で最小値を持つ要素を返します。
	/// </summary>
	public static T MinBy<T, U>(this System.Collections.Generic.IEnumerable<T> xs, System.Func<T, U> key)
		where U : System.IComparable<U> {
		// a carries the best element so far, and on a tie b replaces it, so the last minimal
		// element wins. Example: keys [2,1,1] return the third element. An empty sequence makes
		// Aggregate throw.
		return xs.Aggregate((a, b) => key(a).CompareTo(key(b)) < 0 ? a : b);
	}

	/// <summary>
	/// 指定したシーケンスの中で、指定された基準で最大値を持つ要素を返します。
	/// </summary>
	public static T MaxBy<T, U>(this System.Collections.Generic.IEnumerable<T> xs, System.Func<T, U> key)
		where U : System.IComparable<U> {
		// Ties also go to the later element, and an empty sequence throws.
		return xs.Aggregate((a, b) => key(a).CompareTo(key(b)) > 0 ? a : b);
	}

	/// <summary>
	/// null以外が含まれる配列を返します。
	/// </summary>
	public static T[] CollectNotNull<T>(this System.Collections.Generic.IEnumerable<T> xs) {
		// For a non-nullable value type, every element passes the test.
		return (from e in xs
				where e != null
				select e).ToArray();
	}

	static readonly string[] Newlines = { "\r\n", "\n" };
}

/// <summary>
/// 始点と終点からなる線分を表現する値です。
/// </summary>
public struct Line {
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="start">始点</param>
	/// <param name="end">終点</param>
	public Line(UnityEngine.Vector3 start, UnityEngine.Vector3 end) : this() {
		// Chaining to this() makes the struct's auto-property backing fields assigned before the
		// private setters run.
		Start = start;
		End = end;
	}

	/// <summary>
	/// 始点
	/// </summary>
	/// <value>始点</value>
	public UnityEngine.Vector3 Start {
		get;
		private set;
	}

	/// <summary>
	/// 終点
	/// </summary>
	/// <value>終点</value>
	public UnityEngine.Vector3 End {
		get;
		private set;
	}
}

/// <summary>
/// リスト内の候補の中から、ランダムでひとつの値を抽出します
/// </summary>
/// <typeparam name="T">候補の型</typeparam>
public class RandomChooser<T> {
	/// <summary>
	/// Snapshot taken at construction, so later changes to the source are not seen.
	/// </summary>
	readonly T[] _candidates;

	public RandomChooser(System.Collections.Generic.IEnumerable<T> xs) {
		// xs is enumerated here and again by ToArray, so a lazy source is walked twice.
		Assert.IsTrue(xs.Any());
		_candidates = xs.ToArray();
	}

	/// <summary>
	/// ランダムでひとつを返します。
	/// </summary>
	/// <returns>候補</returns>
	public T Choose(WelneLio.Randoms.RandomBase random) {
		return _candidates.Choose(random);
	}

	/// <summary>
	/// 条件に合う候補の中から、確率テーブルでひとつを返します。
	/// </summary>
	/// <returns>候補</returns>
	public T Choose(System.Predicate<T> pred, WelneLio.Randoms.RandomBase random) {
		// pred filters the stored candidates lazily, and ProbabilityTable.Choose makes the pick
		// from what remains.
		return WelneLio.ProbabilityTable.Choose(_candidates.Where(e => pred(e)), random);
	}
}

public static class SpriteStudioExtensions {
	/// <summary>
	/// Yields null once per loop while AnimationCheckPlay is true. A frameCount of -1 waits for
	/// playback to end. Any other value also stops once FrameNoNow reaches it, so 60 ends at frame
	/// 60 or at the animation's end, whichever comes first.
	/// </summary>
	public static System.Collections.IEnumerator WaitAnimation(this Script_SpriteStudio_Root root, int frameCount = -1) {
		while (root.AnimationCheckPlay()) {
			if (frameCount != -1) {
				if (root.FrameNoNow >= frameCount) {
					break;
				}
			}
			yield return null;
		}
	}
}

} // namespace InGame
