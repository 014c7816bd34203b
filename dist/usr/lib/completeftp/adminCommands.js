// Admin commands: one object per command group of adminCommands.json, one function per command,
// taking the command's arguments and then its options in the order they are declared there.
// The functions work through the configuration API ("config"); changes are saved with
// config.applyChanges(), which reports "Changes saved" unless the command runs with -q ("quiet").

function isQuiet() {
	return typeof quiet !== "undefined" && quiet;
}

// Saves the changes made by the command.
function saveChanges() {
	var log = console.log;
	if (isQuiet())
		console.log = function () { };
	try {
		config.applyChanges();
	} finally {
		console.log = log;
	}
}

// Sets properties given as [{name, value}] on a configuration object; only existing properties
// may be set. A property holding a list takes a comma-separated value.
function setProperties(obj, props, what) {
	var names = Object.keys(obj);
	for (var i = 0; i < props.length; i++) {
		var name = props[i].name;
		var value = props[i].value;
		if (names.indexOf(name) < 0 || name.charAt(0) == "_" || typeof obj[name] == "function")
			throw new Error(what + " has no property " + name);
		var current = obj[name];
		if (current != null && typeof current == "object" && typeof current.length == "number" && typeof value == "string")
			value = value.length == 0 ? [] : value.split(",").map(function (s) { return s.trim(); });
		obj[name] = value;
	}
}

function toArray(list) {
	var result = [];
	for (var i = 0; i < list.length; i++)
		result.push(list[i]);
	return result;
}

function findUser(userName) {
	var user = config.users.get(userName);
	if (!user)
		throw new Error("Unknown user " + userName);
	return user;
}

function findGroup(groupName) {
	var group = config.groups.get(groupName);
	if (!group)
		throw new Error("Unknown group " + groupName);
	return group;
}

function findFolder(path) {
	var folder = config.folders.get(path);
	if (!folder)
		throw new Error("Unknown folder " + path);
	return folder;
}

function findSite(siteName) {
	var sites = toArray(config.sites);
	for (var i = 0; i < sites.length; i++)
		if (sites[i].name.toLowerCase() == siteName.toLowerCase())
			return sites[i];
	throw new Error("Unknown site " + siteName);
}

function groupSummary(group) {
	return { name: group.name, inbuilt: group.inbuilt, members: toArray(group.members.toArray()) };
}

function folderSummary(folder) {
	return { path: folder.fullPath, type: folder.type, mappingPath: folder.mappingPath };
}

var User = {
	add: function (userName, props, enabled, home) {
		if (config.users.get(userName))
			throw new Error("User " + userName + " already exists");
		var user = config.users.add(null);
		user.userName = userName;
		if (enabled != null)
			user.enabled = enabled;
		setProperties(user, props, "A user");
		// As the server's own user creation does: with no home given, a folder named after the
		// user inside the users' home folder, owned by the user, is its home on each site.
		if (home == null) {
			var root = config.folders.get("/Home");
			if (root != null && root.mappingPath) {
				var folder = root.add(userName, "Windows Folder", root.mappingPath + "/" + userName);
				folder.access.owner.userName = userName;
				home = folder.fullPath;
			}
		}
		if (home != null) {
			var mappings = toArray(user.siteMapping);
			for (var i = 0; i < mappings.length; i++)
				mappings[i].homeFolder = home;
		}
		saveChanges();
	},
	list: function () {
		return toArray(config.users.toArray()).map(function (u) {
			return { userName: u.userName, fullName: u.fullName, enabled: u.enabled, type: u.type };
		});
	},
	get: function (userName) {
		return findUser(userName);
	},
	set: function (userName, props) {
		setProperties(findUser(userName), props, "A user");
		saveChanges();
	},
	remove: function (userName) {
		config.users.remove(userName);
		saveChanges();
	}
};

var Group = {
	add: function (groupName) {
		config.groups.add(groupName);
		saveChanges();
	},
	list: function () {
		return toArray(config.groups.toArray()).map(groupSummary);
	},
	get: function (groupName) {
		return groupSummary(findGroup(groupName));
	},
	remove: function (groupName) {
		findGroup(groupName);
		config.groups.remove(groupName);
		saveChanges();
	}
};

var GroupMember = {
	add: function (groupName, userName) {
		findGroup(groupName).members.add(userName);
		saveChanges();
	},
	remove: function (groupName, userName) {
		findGroup(groupName).members.remove(userName);
		saveChanges();
	},
	list: function (groupName) {
		return toArray(findGroup(groupName).members.toArray());
	}
};

var Folder = {
	add: function (path, mappingPath, type) {
		var types = { windows: "Windows Folder", virtual: "Virtual Folder" };
		if (type == null)
			type = mappingPath != null ? "windows" : "virtual";
		var typeName = types[type.toLowerCase()] || type;
		var result = folderSummary(config.folders.add(path, typeName, mappingPath));
		saveChanges();
		return result;
	},
	list: function (all) {
		return toArray(all ? config.folders.listAll() : config.folders.list()).map(folderSummary);
	},
	get: function (path) {
		return findFolder(path);
	},
	remove: function (path, recursive) {
		config.folders.remove(findFolder(path).fullPath, recursive == true);
		saveChanges();
	}
};

var Site = {
	list: function () {
		return toArray(config.sites).map(function (s) {
			return { name: s.name, enabled: s.enabled, isAdmin: s.isAdmin };
		});
	},
	get: function (siteName) {
		return findSite(siteName);
	},
	set: function (siteName, props) {
		setProperties(findSite(siteName), props, "A site");
		saveChanges();
	}
};

var SiteIpfilter = {
	add: function (siteName, host, action, userName) {
		var user = userName != null ? findUser(userName) : null;
		var rule = findSite(siteName).ipFilter.add(action || "allow", host, user);
		var result = { id: rule.id, host: rule.host, action: rule.action, userName: rule.userName };
		saveChanges();
		return result;
	},
	list: function (siteName) {
		return toArray(findSite(siteName).ipFilter.toArray());
	},
	remove: function (siteName, ruleID) {
		findSite(siteName).ipFilter.remove(ruleID);
		saveChanges();
	}
};

var PasswordPolicy = {
	get: function () {
		return config.passwordPolicy;
	},
	set: function (props) {
		setProperties(config.passwordPolicy, props, "The password policy");
		saveChanges();
	}
};

var Changes = {
	apply: function () {
		saveChanges();
	}
};
