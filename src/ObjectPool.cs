/*
 * Keeps a stack of reusable objects made by the supplied factory. It creates count of them at
 * construction and another count whenever pop finds one or fewer left, so pop never empties the
 * stack. push adds an object back without checking for duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool<T> where T : class {
    public delegate T Func();
    
    short count;
    Func create_fn = null;
    Stack<T> objects;
    
    public ObjectPool(short count, Func fn) {
        this.count = count;
        create_fn = fn;
        this.objects = new Stack<T>(this.count);
        allocate();
    }
    
    void allocate() {
        for (int i = 0; i < this.count; i++) {
            this.objects.Push(this.create_fn());
        }
    }
    
    public T pop() {
        // E.g. with count 5, the fifth pop finds 1 left, adds 5, and returns one of the new
        // objects.
        if(this.objects.Count <= 1) {
        	Debug.LogWarning("low pool");
        	allocate();
        }
        
        return this.objects.Pop();
    }
    
    public void push(T obj) {
        objects.Push(obj);
    }
}
