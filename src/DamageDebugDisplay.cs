/*
 * SetValues takes a total and a current value; every method body here is empty.
 */
using UnityEngine;

public class DamageDebugDisplay : MonoBehaviour
{
    public DamageDebugDisplay()
    {

    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetValues( float total, float cur )
    {

    }
}
