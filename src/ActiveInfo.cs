/*
 * Maps one backend row that holds a platform id; readFields and write use the same "platform_id"
 * field name after the base class's own fields.
 */
using UnityEngine;
using cn.bmob.io;

public class ActiveInfo : BmobTable{
	public ActiveInfo():base(){}

	public BmobInt platform_id{get;set;}

	public override void readFields (BmobInput input)
	{
		base.readFields (input);
		this.platform_id = input.getInt ("platform_id");
	}
	
	public override void write(BmobOutput output, bool all) {
		base.write(output, all);      
        output.Put("platform_id", this.platform_id); 
	}
}
