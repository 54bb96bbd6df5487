namespace HDSimpleAngryBoy { }
namespace HDDungeon { }
