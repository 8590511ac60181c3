/*
 * Contract for reading, writing and toggling named bool and int properties by string key.
 */
using UnityEngine;

public interface PropertyProvider
{
	void SetBoolProperty(string s, bool b);

	bool GetBoolProperty(string s);

	void ToggleBoolProperty(string s);

	int GetIntProperty(string s);

	void SetIntProperty(string s, int n);
}
