/*
 * Plain data: a CarBody holds Smenu entries, each with a name, material names and an integer
 * state.
 */
using UnityEngine;

public class CarBody
{
    public Smenu[] generate;
}
public class Smenu
{
    public string name;
    public string[] Materials;
    public int state;
}
