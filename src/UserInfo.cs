/*
 * Maps one backend row for the quit log: readFields and write carry device_id and platformId,
 * under those exact field names, after the base class's own fields.
 */
using UnityEngine;
using cn.bmob.io;

public class UserInfo : BmobTable{
	public UserInfo():base(){}

	public string device_id{get;set;}
	public BmobInt platformId{get;set;}

	public override void readFields (BmobInput input)
	{
		base.readFields (input);
		this.device_id = input.getString ("device_id");
		this.platformId = input.getInt ("platformId");
	}
	
	public override void write(BmobOutput output, bool all) {
		base.write(output, all);      
		output.Put ("device_id", this.device_id);
        output.Put("platformId", this.platformId);
	}
}
