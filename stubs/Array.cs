// Replacement for UnityScript.Lang.Array (UnityScript's runtime, which no registry serves): a list of
// values read by index, handed on to Boo.Lang's List.
namespace UnityScript.Lang {

public class Array : Boo.Lang.List {
	public Array(params object[] values) : base(values) { }
}

}
