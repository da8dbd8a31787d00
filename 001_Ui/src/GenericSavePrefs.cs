/*
 * Wraps one saved value under a key, storing it encrypted through EncryptorManager alongside a
 * type name from SaveManager, so a reader can check the stored type before decrypting it back.
 */
using System;
using UnityEngine;

public class GenericSavePrefs
{
    //Atributes
    private string key;
    private string data;
    private string type;

    public GenericSavePrefs(string key, object data)
    {
        setKey(key);
        setData(data);
    }

    public void setKey(string key)
    {
        this.key = key;
    }

    public string getKey()
    {
        return key;
    }

    public void setType()
    {
        this.type = SaveManager.Instance.getStringType(this.data.GetType());
    }

    public Type getType()
    {
        return SaveManager.Instance.getTypeFromString(this.type);
    }

    public string getTypeString()
    {
        return this.type;
    }

    public void setData(object value)
    {
        // The type name is taken from the original value before encryption replaces it with a
        // string; a null value throws here.
        this.type = SaveManager.Instance.getStringType(value.GetType());
        this.data = EncryptorManager.getInstance().encryptObject(value);
    }

    public T getData<T>()
    {
        return EncryptorManager.getInstance().decryptObject<T>(this.data);
    }

    public bool isTypeOf(Type IComparable)
    {
        return SaveManager.Instance.getTypeFromString(this.type) == IComparable;
    }
}
