/*
 * Records a tracked scene object: its property id, the live operation that created it, its
 * GameObject and whether it is an object root. Equality compares all four fields, and the hash
 * mixes the same four with multiply-and-add steps, so equal objects hash alike. Every field is
 * public and mutable, so changing one while the object is a key in a hashed collection changes its
 * hash.
 */
using System.Collections.Generic;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using UnityEngine;

public class SessionObject
{
	public PropertyId objectId;
	public bool isObjectRoot = false;
	public OperationIdLive creationId;
	public GameObject obj;
	public SessionObject(PropertyId objectId, OperationIdLive creationId, GameObject obj, bool isObjectRoot = false)
	{
		this.objectId = objectId;
		this.creationId = creationId;
		this.obj = obj;
		this.isObjectRoot = isObjectRoot;
	}

	public override bool Equals(object obj)
	{
		return obj is SessionObject @object &&
			   EqualityComparer<PropertyId>.Default.Equals(objectId, @object.objectId) &&
			   EqualityComparer<OperationIdLive>.Default.Equals(creationId, @object.creationId) &&
			   EqualityComparer<GameObject>.Default.Equals(this.obj, @object.obj) &&
			   isObjectRoot == @object.isObjectRoot;
	}

	public override int GetHashCode()
	{
		int hashCode = -1485397390;
		hashCode = hashCode * -1521134295 + EqualityComparer<PropertyId>.Default.GetHashCode(objectId);
		hashCode = hashCode * -1521134295 + EqualityComparer<OperationIdLive>.Default.GetHashCode(creationId);
		hashCode = hashCode * -1521134295 + EqualityComparer<GameObject>.Default.GetHashCode(obj);
		hashCode = hashCode * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(isObjectRoot);
		return hashCode;
	}
}
